using BelviLixPluginsSHCommonData;
using System.Collections.Generic;

namespace BelviLixPluginsSHStressUtil
{
    // One SH instance as the stress check takes it.
    public class ElementData
    {
        public string Id { get; set; }
        public Dictionary<string, Point3D> RootPoints { get; set; } = new Dictionary<string, Point3D>();
    }
}
