using Autodesk.Aec.PropertyData;
using Autodesk.Aec.PropertyData.DatabaseServices;
using NLog;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows;

namespace PSED_Civil3D_Plugin.Model
{
    /// <summary>
    /// A property set built from an AutoCAD property set or property set definition.
    /// </summary>
    public class PSEDAcadPropertySet : PSEDPropertySet
    {
        /// <summary>
        /// Constructor for when PSETS are built with all fields empty because
        /// we know that they don't match with a property definitionset in the current doc.
        /// </summary>
        public PSEDAcadPropertySet(PropertySetDefinition psetDef) : base(psetDef.Name)
        {
            // create containers to hold the data
            foreach (PropertyDefinition pdef in psetDef.Definitions)
            {
                string dataName = pdef.Name;
                DataType adskDataType = pdef.DataType;
                PSEDAcadPropertyData psedDef = new PSEDAcadPropertyData(dataName, adskDataType);
                AddPSEDPropertyData(dataName, psedDef);

            }

        }

        /// <summary>
        /// Named after the definition, so sets from an object and sets from definitions share keys
        /// when matching.
        /// </summary>
        public PSEDAcadPropertySet(PropertySet pset) : base(pset.PropertySetDefinitionName)
        {
            // Materialise the PSETS data of the selected object.
            foreach (PropertySetData prop in pset.PropertySetData)
            {
                // The property name comes from the set's id lookup, not from the data item.
                string dataName = pset.PropertyIdToName(prop.Id);
                DataType adskDataType = prop.DataType;
                PSEDAcadPropertyData psedData = new PSEDAcadPropertyData(dataName, adskDataType, prop);
                AddPSEDPropertyData(dataName, psedData);
            }
        }
    }
}
