/*
 * Converts Autodesk property data types into the plugin's own data types so a property read from
 * AutoCAD can be held as plugin property data. The short constructor makes a value holder that
 * only has a name and a type. The longer constructor also loads the current value from the
 * object's property set data and raises a change notice.
 */
using System;
using System.Collections.Generic;
using Autodesk.Aec.PropertyData;
using Autodesk.Aec.PropertyData.DatabaseServices;

namespace PSED_Civil3D_Plugin.Model
{
    public class PSEDAcadPropertyData : PSEDPropertyData
    {

        #region Constructors

        /// <summary>
        /// Constructor for ACAD based PSEDAcadPropertyData 
        /// </summary>
        public PSEDAcadPropertyData(string propertyName, DataType adskDataType) :
            base(propertyName, GetDataType(adskDataType))
        { }

        public PSEDAcadPropertyData(string propertyName, DataType adskDataType, PropertySetData psetData) :
            this(propertyName, adskDataType)
        {
            // Loads the value first and only then raises the change notice for ApplicableFilters,
            // so anything bound to that name sees the loaded value.
            _updateData(psetData.GetData());
            NotifyPropertyChanged("ApplicableFilters");
        }
        #endregion

        private static DataTypes GetDataType(DataType adskDataType)
        {
            // Text, List and any unlisted type all become String, so a List property is handled as
            // plain text.
            switch (adskDataType)
            {
                case Autodesk.Aec.PropertyData.DataType.Text:
                    return DataTypes.String;
                case Autodesk.Aec.PropertyData.DataType.Integer:
                    return DataTypes.Integer;
                case Autodesk.Aec.PropertyData.DataType.Real:
                    return DataTypes.Double;
                case Autodesk.Aec.PropertyData.DataType.TrueFalse:
                    return DataTypes.Boolean;
                case Autodesk.Aec.PropertyData.DataType.List:
                    return DataTypes.String;
                default:
                    return DataTypes.String;
            }
        }

    }
}
