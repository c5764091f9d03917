/*
 * Groups property entries under a set name. The entries are kept both in a name-keyed dictionary
 * for lookup and in an observable collection for binding. Adding an entry subscribes to its change
 * notices, so the set's three-state IsActive is renotified whenever an entry toggles.
 * MatchesFilter compares this set with a reference set, and it tests only the reference entries
 * marked active.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Linq;

namespace PSED_Civil3D_Plugin.Model
{
    public class PSEDPropertySet : INotifyPropertyChanged
    {
        private string _name;
        private ObservableCollection<PSEDPropertyData> _psedDataEntries;

        /// <summary>
        /// Keys are the names given to AddPSEDPropertyData, which may differ from each entry's own
        /// PropertyName; the per-entry filter still compares PropertyName.
        /// </summary>
        private Dictionary<string, PSEDPropertyData> propertySetDict =
            new Dictionary<string, PSEDPropertyData>();

        public PSEDPropertySet(string name)
        {
            Name = name;
            PsedDataEntries = new ObservableCollection<PSEDPropertyData>();
        }

        public string Name
        {
            get => _name;
            set
            {
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public IEnumerable<string> Properties
        {
            get { return propertySetDict.Keys; }
        }


        public ObservableCollection<PSEDPropertyData> PsedDataEntries
        {
            get => _psedDataEntries;
            private set
            {
                if (Equals(_psedDataEntries, value)) return;
                _psedDataEntries = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// False when no entry is active, true when all are, null when mixed; an empty set reports
        /// false.
        /// </summary>
        public bool? IsActive
        {
            get
            {
                var count = propertySetDict.Values.Count(x => x.IsActive);
                if (count == 0)
                {
                    return false;
                }
                else if (count == propertySetDict.Values.Count())
                {
                    return true;
                }

                return null;
            }
            set
            {
                // Assigning null to a mixed set does nothing, because it already equals null;
                // otherwise null clears every entry just as false does, and each entry renotifies
                // IsActive through its subscription.
                if (IsActive == value) return;
                bool newValue = value ?? false;
                foreach (var prop in propertySetDict.Values)
                {
                    prop.IsActive = newValue;
                }

                NotifyPropertyChanged();
            }
        }


        public void AddPSEDPropertyData(string propertyName, PSEDPropertyData psedPsetData)
        {
            // Dictionary.Add throws on a duplicate name before the entry reaches the collection or
            // is subscribed.
            propertySetDict.Add(propertyName, psedPsetData);
            PsedDataEntries.Add(psedPsetData);
            psedPsetData.PropertyChanged += PsedPsetData_PropertyChanged;
            NotifyPropertyChanged("observableCollection");
        }

        private void PsedPsetData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PSEDPropertyData.IsActive))
            {
                NotifyPropertyChanged(nameof(IsActive));
            }
        }


        public PSEDPropertyData GetData(string property)
        {
            // Throws KeyNotFoundException for a name that was never added.
            return propertySetDict[property];
        }

        /// <summary>
        /// Every active reference entry needs a same-keyed entry here that passes its filter; a
        /// reference with no active entries matches any set of the same name.
        /// </summary>
        public bool MatchesFilter(PSEDPropertySet psedReference)
        {
            if (psedReference.Name != Name)
            {
                return false;
            }

            foreach (var prop in psedReference.Properties)
            {
                PSEDPropertyData psedRefData = psedReference.GetData(prop);
                if (!psedRefData.IsActive) continue;

                // An active reference property missing from this set fails the whole match.
                if (!Properties.Contains(prop)) return false;

                PSEDPropertyData baseData = GetData(prop);
                if (!baseData.MatchesFilter(psedRefData))
                {
                    return false;
                }
            }

            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged
            ([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this,
                new PropertyChangedEventArgs(propertyName));
        }
    }
}
