/*
 * Checks that the module starts in an ABP application, that the Linux UUID helper returns what a
 * stub dmidecode prints, how RetryHelper repeats a failing task, and that ZipHelper archives
 * survive a round trip. NewDir gives each zip test its own temp tree, and Files flattens a tree
 * into sorted "relative path=content" strings so two trees compare as arrays.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp;
using Xunit;

namespace IxvoLio.Abp.Common.Tests;

public class HelperTests
{
    static string NewDir()
    {
        // The GUID in "N" form keeps tests running together from sharing a directory.
        var dir = Path.Combine(Path.GetTempPath(), "abp-common-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "in", "sub"));
        File.WriteAllText(Path.Combine(dir, "in", "a.txt"), "A");
        File.WriteAllText(Path.Combine(dir, "in", "sub", "b.txt"), "B");
        return dir;
    }

    static string[] Files(string dir) =>
        Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
            .Select(f => Path.GetRelativePath(dir, f) + "=" + File.ReadAllText(f)).OrderBy(f => f).ToArray();

    [Fact]
    public void Module_starts_in_an_abp_application()
    {
        using var application = AbpApplicationFactory.Create<AbpCommonModule>();
        application.Initialize();

        Assert.Contains(application.Modules, m => m.Type == typeof(AbpCommonModule));

        application.Shutdown();
    }

    [Fact]
    public void Linux_uuid_is_the_answer_of_dmidecode()
    {
        var stub = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(stub, "stubs", "dmidecode"))) stub = Path.GetDirectoryName(stub);
        // Running the stub directly with the helper's arguments gives the value the helper is
        // expected to return.
        using var process = Process.Start(new ProcessStartInfo(Path.Combine(stub, "stubs", "dmidecode"), "-s system-uuid") { RedirectStandardOutput = true });
        var expected = process.StandardOutput.ReadToEnd().Trim();

        Assert.Matches("^[0-9a-fA-F]{8}(-[0-9a-fA-F]{4}){3}-[0-9a-fA-F]{12}$", expected);
        Assert.Equal(expected, HardwareInfoHelper.GetLinuxUuid());
    }

    [Fact]
    public async Task Retry_runs_the_task_again_after_a_failure()
    {
        var attempts = 0;
        // The first call throws (attempts becomes 1) and the second returns a completed task, so
        // exactly one retry happens.
        await RetryHelper.TryAsync(() => ++attempts < 2 ? throw new InvalidOperationException() : Task.CompletedTask);
        Assert.Equal(2, attempts);
    }

    [Fact]
    public async Task Retry_gives_up_after_retryCount_attempts_with_the_last_exception()
    {
        var attempts = 0;
        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() =>
            RetryHelper.TryAsync(() => throw new InvalidOperationException((++attempts).ToString()), retryCount: 2));
        // Message "2" shows the exception from the last attempt is the one rethrown, after exactly
        // retryCount attempts.
        Assert.Equal(("2", 2), (ex.Message, attempts));
    }

    [Fact]
    public void Single_file_zip_and_unzip()
    {
        var dir = NewDir();
        // The third argument names the entry; unzipping puts it at x/a.txt under the output
        // folder.
        ZipHelper.SimpleFileZip(Path.Combine(dir, "in", "a.txt"), Path.Combine(dir, "a.zip"), "/x/a.txt");
        // The destination folder comes first, then the archive path.
        ZipHelper.UnZip(Path.Combine(dir, "out"), Path.Combine(dir, "a.zip"));

        Assert.Equal(new[] { Path.Combine("x", "a.txt") + "=A" }, Files(Path.Combine(dir, "out")));
    }

    [Fact]
    public void Files_zip_names_each_entry_by_its_file_name()
    {
        var dir = NewDir();
        ZipHelper.FilesZip(new List<string> { Path.Combine(dir, "in", "a.txt"), Path.Combine(dir, "in", "sub", "b.txt") }, Path.Combine(dir, "f.zip"));
        ZipHelper.UnZip(Path.Combine(dir, "out"), Path.Combine(dir, "f.zip"));

        // b.txt loses its sub folder, since entries are named by file name alone.
        Assert.Equal(new[] { "a.txt=A", "b.txt=B" }, Files(Path.Combine(dir, "out")));
    }

    [Fact]
    public void Directory_zip_keeps_relative_paths()
    {
        var dir = NewDir();
        ZipHelper.DirectoryZip(Path.Combine(dir, "in"), Path.Combine(dir, "d.zip"));
        ZipHelper.UnZip(Path.Combine(dir, "out"), Path.Combine(dir, "d.zip"));

        // Comparing the whole trees shows sub/b.txt keeps its folder.
        Assert.Equal(Files(Path.Combine(dir, "in")), Files(Path.Combine(dir, "out")));
    }
}
