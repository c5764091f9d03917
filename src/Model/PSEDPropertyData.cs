/*
 * Holds one named property's value together with the filter settings that test it, and raises
 * change notices for the UI. The value is kept as text plus the object last assigned. Every typed
 * setter funnels through _updateData, which stores both and renotifies all typed views. Typed
 * getters parse that text on each read, so they throw when it does not fit. MatchesFilter runs the
 * reference entry's chosen filter against this entry and applies its negation. The choice of
 * filters depends on DataType and comes from one static list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Brimeto.PSED;

using System.Linq;
using System.Runtime.CompilerServices;

namespace PSED_Civil3D_Plugin.Model
{
    public class PSEDPropertyData : INotifyPropertyChanged
    {
        private bool _isActive;
        private string _propertyName;
        /// <summary>
        /// The list is returned by reference, so callers can append entries to it, as the sample
        /// set does.
        /// </summary>
        private List<string> _possibleValues = new List<string> { LocalisedTexts.True, LocalisedTexts.False };
        /// <summary>
        /// Defaults to the first shared filter, the equality test, which is applicable to Integer,
        /// Double, Boolean and String entries.
        /// </summary>
        private IPSEDFilter _activeFilter = AvailiableFilters[0];
        private bool _negateFilter = false;
        private List<string> _negateFilterOptions = new List<string> {LocalisedTexts.FilterIs, LocalisedTexts.FilterIsNot};

        public PSEDPropertyData(string propertyName, DataTypes dataType)
        {
            IsActive = false;
            PropertyName = propertyName;
            DataType = dataType;
        }

        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string PropertyName
        {
            get => _propertyName;
            set
            {
                if (_propertyName != value)
                {
                    _propertyName = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string StringData
        {
            get => DataAsString;
            set
            {
                // The notice fires even when the text is unchanged, so bound views refresh on
                // every assignment.
                if (value != StringData)
                {
                    _updateData(value);
                }

                NotifyPropertyChanged();
            }
        }

        public int IntData
        {
            // Parses the stored text on every read; text such as 2.5 or a null value makes
            // int.Parse throw, which the numeric filters catch.
            get => int.Parse(DataAsString);
            set
            {
                // The current text is parsed without throwing, so an int is stored even when that
                // text is not an integer or is null.
                if (!int.TryParse(DataAsString, out int current) || value != current)
                {
                    _updateData(value);
                }

                NotifyPropertyChanged();
            }
        }

        public double DoubleData
        {
            // Both the stored text from ToString and this parse follow the current culture's
            // number format.
            get => double.Parse(DataAsString);
            set
            {
                if (!double.TryParse(DataAsString, out double current) || value != current)
                {
                    _updateData(value);
                }

                NotifyPropertyChanged();
            }
        }

        public bool BoolData
        {
            get => bool.Parse(DataAsString);
            set
            {
                if (!bool.TryParse(DataAsString, out bool current) || value != current)
                {
                    _updateData(value);
                }

                NotifyPropertyChanged();
            }
        }

        private DataTypes _dataType;

        public DataTypes DataType
        {
            get => _dataType;
            // The type is fixed by the constructor; a change also renotifies ApplicableFilters and
            // SelectedFilterIndex, because both are computed from it.
            private set
            {
                if (_dataType != value)
                {
                    _dataType = value;
                    NotifyPropertyChanged(nameof(ApplicableFilters));
                    NotifyPropertyChanged(nameof(SelectedFilterIndex));
                    NotifyPropertyChanged();
                }
            }
        }

        private string _dataAsString;

        public string DataAsString
        {
            get => _dataAsString;
            private set
            {
                // The comparison is ordinal, so a change of case alone, such as "true" to "True",
                // still counts as new text and notifies every typed view.
                if (string.Equals(_dataAsString, value, System.StringComparison.Ordinal)) return;
                _dataAsString = value;
                NotifyPropertyChanged(nameof(StringData));
                NotifyPropertyChanged(nameof(IntData));
                NotifyPropertyChanged(nameof(DoubleData));
                NotifyPropertyChanged(nameof(BoolData));
                NotifyPropertyChanged(nameof(Data));
                NotifyPropertyChanged();
            }
        }

        private object _dataAsObject;

        public object DataAsObject
        {
            get => _dataAsObject;
            private set
            {
                if (object.Equals(_dataAsObject, value)) return;
                _dataAsObject = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The object is stored before the text, so handlers reacting to the text notices already
        /// see the new object; value must be non-null because its ToString result becomes the text.
        /// </summary>
        private protected void _updateData(object value)
        {
            DataAsObject = value;
            DataAsString = value.ToString();
            NotifyPropertyChanged(nameof(Data));
        }

        /// <summary>
        /// Shares its text with StringData, but unlike StringData it raises no notice when the
        /// assigned text is unchanged.
        /// </summary>
        public string Data
        {
            get => DataAsString;
            set
            {
                if (string.Equals(Data, value, System.StringComparison.Ordinal)) return;
                _updateData(value);
                NotifyPropertyChanged();
            }
        }

        public List<string> PossibleValues
        {
            get => _possibleValues;
            private set
            {
                if (Equals(_possibleValues, value)) return;
                _possibleValues = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Called on the entry being tested with the user-configured entry as reference: the
        /// reference supplies the filter and negation, this entry supplies the value judged.
        /// </summary>
        public bool MatchesFilter(PSEDPropertyData psedReference)
        {
            // A name mismatch returns false before negation, so "is not" never turns it into a
            // match.
            if (PropertyName != psedReference.PropertyName) return false;
            var matches = psedReference.ActiveFilter.Compare(this, psedReference);
            // Example: with negation on and GreaterThan active, base 3 against reference 5 gives
            // false, flipped to true.
            return psedReference.NegateFilter ? !matches : matches;

        }

        /// <summary>
        /// Built anew on each read from the shared list, in its order; IndexOf still works because
        /// the filter objects themselves are shared.
        /// </summary>
        public List<IPSEDFilter> ApplicableFilters => AvailiableFilters
            .Where(x => x.SupportedTypes.Contains(DataType)).ToList();

        public IPSEDFilter ActiveFilter
        {
            get => _activeFilter;
            set
            {
                if (Equals(_activeFilter, value)) return;
                _activeFilter = value;
                NotifyPropertyChanged(nameof(SelectedFilterIndex));
                NotifyPropertyChanged();
            }
        }

        public int SelectedFilterIndex
        {
            // Gives -1 when the active filter does not support DataType, for example a String
            // entry with GreaterThan active.
            get => ApplicableFilters.IndexOf(ActiveFilter);
            set
            {
                if (SelectedFilterIndex == value) return;
                // Indexes the applicable list, not the shared one: for a String entry, index 1
                // picks StringContains; an out-of-range index throws.
                ActiveFilter = ApplicableFilters[value];
                NotifyPropertyChanged();
            }
        }

        public bool NegateFilter
        {
            get => _negateFilter;
            set
            {
                if (_negateFilter == value) return;
                _negateFilter = value;
                NotifyPropertyChanged();
            }
        }

        public List<string> NegateFilterOptions
        {
            get => _negateFilterOptions;
            private set
            {
                if (Equals(_negateFilterOptions, value)) return;
                _negateFilterOptions = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// One static list for all instances; its order sets the default filter and the order
        /// offered in ApplicableFilters.
        /// </summary>
        public static List<IPSEDFilter> AvailiableFilters { get; private set; } =
            new List<IPSEDFilter>
            {
                new EqualsTo(),
                new StringContains(),
                new StringStartsWith(),
                new StringEndsWith(),
                new LessThan(),
                new GreaterThan()
            };


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no name is passed.
        /// </summary>
        private protected void NotifyPropertyChanged(
            [CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
