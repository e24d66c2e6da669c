/*
 * Turns converted SH instances into the ElementData list the stress check takes. CalBusinessModel
 * keeps the instance list it is given, and GetBusinessModel makes one ElementData per instance,
 * with the instance's Id, then hands that element's own RootPoints dictionary to
 * SHModelUtil.GetAllSHRootPoints to be filled in place.
 */
using BelviLixPluginsSHCommonData;
using BelviLixPluginsSHStressUtil;
using System.Collections.Generic;

namespace BelviLixPluginsSHCalculateUtil
{
    public class SHModelUtil
    {
        public static void GetAllSHRootPoints(SHInstance shInstance, ref Dictionary<string, Point3D> rootPoints)
        {
            if (shInstance.InstanceData.RootPoints == null)
            {
                return;
            }
            foreach (var root in shInstance.InstanceData.RootPoints)
            {
                // Dictionary.Add throws on a key already present, so each root name may appear
                // only once in the target dictionary.
                rootPoints.Add(root.Key, root.Value);
            }
        }
    }

    public class CalBusinessModel
    {
        private readonly List<SHInstance> shList;

        public CalBusinessModel(List<SHInstance> shList)
        {
            this.shList = shList;
        }

        // A null in the list is an element that could not be converted.
        public bool GetBusinessModel(ref List<ElementData> busiEles)
        {
            // The whole list is checked before the loop, so when any entry is null the call
            // returns false without adding anything to busiEles.
            if (shList == null || shList.Contains(null))
            {
                return false;
            }
            foreach (SHInstance shInstance in shList)
            {
                ElementData element = new ElementData { Id = shInstance.Id };
                // This is the element's own dictionary, not a copy, so the points added below end
                // up in the ElementData.
                Dictionary<string, Point3D> rootPoints = element.RootPoints;
                SHModelUtil.GetAllSHRootPoints(shInstance, ref rootPoints);
                busiEles.Add(element);
            }
            return true;
        }
    }
}
