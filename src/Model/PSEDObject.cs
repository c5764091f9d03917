/*
 * Holds an object's property sets by name and checks the object against a reference object used as
 * a filter. A dictionary answers lookups by name, and an observable collection holds the same sets
 * in insertion order for the views. Every set added through AddPsedPropertySet goes into both, so
 * the two stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Brimeto.AuthAPI;

namespace PSED_Civil3D_Plugin.Model
{
    /// <summary>
    /// Base class for all objects that have PropSets and contain property data.
    /// </summary>
    public class PSEDObject
    {
        /// <summary>
        /// Palette sets this from its constructor before it binds the object.
        /// </summary>
        public LeaseManager AppInfo { get; internal set; }

        public PSEDObject() 
        {
            PsedPsetEntries = new ObservableCollection<PSEDPropertySet>();
        }

        public PSEDObject(IEnumerable<PSEDPropertySet> propertySets) : this()
        {
            foreach (PSEDPropertySet pset in propertySets)
            {
                AddPsedPropertySet(pset);
            }
        }

        /// <summary>
        /// Dictionary containing the current psets and their propertydata in 
        /// </summary>
        private readonly Dictionary<string, PSEDPropertySet> psedObjectDict = new Dictionary<string, PSEDPropertySet>();
        

        /// <summary>
        /// Property with the current psets
        /// </summary>
        public IEnumerable<string> PropertySetNames => psedObjectDict.Keys;

        public ObservableCollection<PSEDPropertySet> PsedPsetEntries { get; private protected set; }
        
        private protected void AddPsedPropertySet(PSEDPropertySet psedPset)
        {
            // Dictionary.Add throws on a duplicate name before the collection is touched, so a
            // rejected set is never half added.
            psedObjectDict.Add(psedPset.Name, psedPset);
            PsedPsetEntries.Add(psedPset);
        }

        /// <summary>
        /// Returns the property set with the given name.
        /// </summary>
        public PSEDPropertySet GetPropertySet(string propertySetName)
        {
            // An unknown name throws KeyNotFoundException, so callers check PropertySetNames
            // first, as MatchesFilter does.
            return psedObjectDict[propertySetName];
        }

        public bool HasPsets => PropertySetNames.Count() > 0;

        /// <summary>
        /// An object without property sets never matches, even against a filter that has no sets.
        /// Otherwise each active filter set must exist on this object by name and match it.
        /// Inactive sets are skipped, and a null IsActive counts as active. For example, a filter
        /// with sets A (active) and B (inactive) matches any object that has a matching A, whether
        /// or not the object has B.
        /// </summary>
        public bool MatchesFilter(PSEDObject psedObjectReference)
        {
            var hasPsets = HasPsets;
            if (hasPsets)
            {
                foreach (string filterPsetName in psedObjectReference.psedObjectDict.Keys)
                {
                    PSEDPropertySet filterPset = psedObjectReference.GetPropertySet(filterPsetName);
                    bool filterPsetIsActive = filterPset.IsActive.GetValueOrDefault(true);
                    if (filterPsetIsActive)
                    {
                        if (!PropertySetNames.Contains(filterPsetName)) return false;
                        PSEDPropertySet objectPset = GetPropertySet(filterPsetName);
                        if (!objectPset.MatchesFilter(filterPset)) return false;
                    }
                }
            }
            return hasPsets;
        }

    }
}
