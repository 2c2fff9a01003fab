/*
 * Declares an ABP module class that adds no services or configuration of its own.
 */
using Volo.Abp.Modularity;

namespace IxvoLio.Abp.Common
{
    public class AbpCommonModule :AbpModule
    {
        public AbpCommonModule() 
        { 
        }
    }
}
