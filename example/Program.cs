using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using IxvoLio.Abp.Common;
using IxvoLio.Abp.Common.Attributes;
using IxvoLio.Abp.Common.Extenssions;
using Volo.Abp;

// The host's part: start an ABP application with the library's module.
using var application = AbpApplicationFactory.Create<AbpCommonModule>();
application.Initialize();
Console.WriteLine("ABP application started with AbpCommonModule");

// Validate one sample object as ABP's validation does.
var order = new Order { Id = Guid.Empty, Count = 0, Tags = new List<string> { "a", "b", "c" } };
var results = new List<ValidationResult>();
Validator.TryValidateObject(order, new ValidationContext(order), results, true);
foreach (var result in results) Console.WriteLine(result.ErrorMessage);

// A small list to a DataTable and back.
var table = new List<Order> { new() { Id = Guid.NewGuid(), Count = 2, Tags = null } }.ToTable();
foreach (DataRow row in table.Rows) Console.WriteLine(string.Join(" | ", row.ItemArray));
foreach (var item in table.ToObjList<Order>()) Console.WriteLine($"{item.Id} x {item.Count}");

application.Shutdown();

public class Order
{
    [GuidRequired("订单号")] public Guid Id { get; set; }
    [BetweenAnd(1, 99, "数量")] public int Count { get; set; }
    [ArryMaxLength(2, "标签")] public List<string> Tags { get; set; }
}
