// Stands in for a CML rule library: a provider of the rules a watch folder can apply to a file.
// Arguments are "name||value" pairs separated by double pipes.
using NexusNWInterface;

namespace CMLRules
{
    public class CMLRuleProvider : ICMLRuleProvider
    {
        public CMLRule[] Rules => new[]
        {
            new CMLRule("{8D1F4A36-2C7B-4E95-A0D8-5B3E9F61C742}", "File Size Limit",
                "Accepts a file only when it is not larger than MaxBytes.", "MaxBytes||1073741824"),
            new CMLRule("{B24E7C90-6A15-4F38-8D2B-C91E0F5A7364}", "Extension Filter",
                "Accepts a file only when its extension is in the list.", "Extensions||.mov;.mxf;.mp4"),
            new CMLRule("{57C0D9E2-83AF-4B61-9E47-2D6F1A8C0B95}", "Time Window",
                "Accepts a file only between the start and end hour.", "StartHour||0||EndHour||24"),
        };
    }
}
