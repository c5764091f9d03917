using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Aec.PropertyData.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.Aec.PropertyData;

namespace PSED_Civil3D_Plugin.Model
{
    /// <summary>
    /// A class that's specifically built on an AutoCAD DBObject. It will know its ObjectId and
    /// will serve for 2 purposes: Enlist the PSETS currently present in the selected object.
    /// Store the selected object propertySets so they can be filtered against other AcadObjects.
    /// </summary>
    public class PSEDAcadObject : PSEDObject
    {
        /// <summary>
        /// To construct a generic PSEDAcadObject from an AutoCAD DbObject
        /// SO this can be a PSEDObject from the current user selection, this is
        /// how it knows what PSETS are in the user selection.
        /// </summary>
        public PSEDAcadObject(DBObject acObj)
        {
            // Keeps the source Id so matched objects can be selected; WasSelected depends on it.
            Id = acObj.Id;
            using (Transaction tr = acObj.Database.TransactionManager.StartTransaction())
            {
                // Property sets attached to the object; entries that do not open as PropertySet
                // are skipped.
                ObjectIdCollection idCol = PropertyDataServices.GetPropertySets(acObj);
                foreach (ObjectId oid in idCol)
                {
                    if (tr.GetObject(oid, OpenMode.ForRead) is PropertySet pset)
                    {
                        PSEDAcadPropertySet psedPset = new PSEDAcadPropertySet(pset);
                        // Each set name must be unique per object, since the underlying dictionary
                        // throws on a repeated name.
                        AddPsedPropertySet(psedPset);
                    }
                }
            }
        }

        /// <summary>
        /// Builds an empty filter template from property set definitions; Id stays null, so
        /// WasSelected is false.
        /// </summary>
        public PSEDAcadObject(Autodesk.AutoCAD.ApplicationServices.Document doc, ObjectIdCollection collPsetDefIds)
        {
            Database db = doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId oid in collPsetDefIds)
                {
                    if (tr.GetObject(oid, OpenMode.ForRead) is PropertySetDefinition pset)
                    {
                        PSEDAcadPropertySet psedPset = new PSEDAcadPropertySet(pset);
                        AddPsedPropertySet(psedPset);
                    }
                }

            }
        }

        internal ObjectId Id { get; set; }
        public bool WasSelected => !Id.IsNull;
    }
}
