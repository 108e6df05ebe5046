/*
 * Defines XML-serializable setting objects for a wizard, the containers that group them, and
 * deep-copy and display-text helpers. Settings live in lists typed as WizardSettingBase, and the
 * XmlInclude attributes on the base and on each container let XmlSerializer write and read the
 * derived types found in those lists. Copying cascades: WizardSettings copies its two
 * WizardVersionSettings, which clone each entry by runtime type through CopyList, and
 * WizardTipSetting recurses through CopyList for its nested list. WizardSettings turns its lists
 * into "label: value" text through GetValueAsString, using flags read from AdvancedSettings to
 * hide mix and air-gap entries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common
{
    #region Advanced Setting
    /// <summary>
    /// Common base of every entry stored in the polymorphic settings lists. XmlSerializer only
    /// accepts the derived types named in these XmlInclude attributes as elements of a
    /// List&lt;WizardSettingBase&gt;, so a new setting type must be added here and on the
    /// containers that hold it.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(WizardTipSetting))]
    [XmlInclude(typeof(WizardPickSettingDual))]
    [XmlInclude(typeof(WizardNumberSetting))]
    [XmlInclude(typeof(WizardPickSetting))]
    [XmlInclude(typeof(WizardFlowRateSetting))]
    [XmlInclude(typeof(WizardFlowRateSettings))]
    [XmlInclude(typeof(WizardFlowRateSettingsDual))]
    [XmlInclude(typeof(DispenseStepsList))]
    [XmlInclude(typeof(LoopType))]
    [XmlInclude(typeof(WizardNumberSettingDual))]
    [XmlInclude(typeof(WizardStringSetting))]
    [XmlInclude(typeof(WizardBooleanSetting))]
    public class WizardSettingBase
    {
        
        /// <summary>
        /// Identifies the setting. WizardSettings compares it against fixed strings such as
        /// "MixMode" and "AirGapTrigger", and also passes it as the resource key for the displayed
        /// label.
        /// </summary>
        [XmlAttribute(AttributeName = "key")]
        public string Key
        {
            get;
            set;
        }
        /// <summary>
        /// Number of values the setting defines; every copy constructor carries it over.
        /// </summary>
        [XmlAttribute(AttributeName = "valueCount")]
        public int ValueCount
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor. Sets the number of values the setting defines.
        /// Default is 1, overwrite in constructor of derived class if less or more than 1.
        /// </summary>
        public WizardSettingBase()
        {
            // Derived constructors that do not name a base constructor run this one implicitly, so
            // ValueCount is 1 before any derived body runs.
            ValueCount = 1;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public WizardSettingBase(WizardSettingBase pOld)
        {
            // Copies only the two base properties; pOld must be non-null, or reading its
            // properties throws NullReferenceException.
            ValueCount = pOld.ValueCount;
            Key = pOld.Key;
        }

        /// <summary>
        /// Deep-copies a settings list by creating a new object of the matching type for each
        /// entry, keeping the original order. Entries that match no branch, including plain
        /// WizardSettingBase objects and null entries (a null fails every "is" test), are dropped,
        /// so the result can be shorter than the input. An empty list gives an empty list, and a
        /// null list throws when the foreach starts. Example: [a number setting "MixCount", a
        /// boolean setting "MixMode"] yields two new objects in the same order.
        /// </summary>
        public static List<WizardSettingBase> CopyList(List<WizardSettingBase> listToCopy)
        {
            List<WizardSettingBase> newList = new List<WizardSettingBase>();
            foreach (WizardSettingBase s in listToCopy)
            {
                // The "is" test also matches subclasses, so each entry is copied by the first
                // branch that fits; any subtype must be tested ahead of its base type, or the copy
                // would lose the subtype's data.
                if (s is WizardNumberSetting)
                {
                    newList.Add(new WizardNumberSetting((WizardNumberSetting)s));
                }
                else if (s is WizardPickSetting)
                {
                    newList.Add(new WizardPickSetting((WizardPickSetting)s));
                }
                else if (s is WizardBooleanSetting)
                {
                    newList.Add(new WizardBooleanSetting((WizardBooleanSetting)s));
                }
                else if (s is WizardNumberSettingDual)
                {
                    newList.Add(new WizardNumberSettingDual((WizardNumberSettingDual)s));
                }
                else if (s is WizardPickSettingDual)
                {
                    newList.Add(new WizardPickSettingDual((WizardPickSettingDual)s));
                }
                else if (s is WizardStringSetting)
                {
                    newList.Add(new WizardStringSetting((WizardStringSetting)s));
                }
                else if (s is WizardTipSetting)
                {
                    newList.Add(new WizardTipSetting((WizardTipSetting)s));
                }
                else if (s is DispenseStepsList)
                {
                    // The dispense-step copy constructor copies its DataTable, so edits to the
                    // copy's rows do not reach the original.
                    newList.Add(new DispenseStepsList((DispenseStepsList)s));
                }
                else if (s is WizardFlowRateSettingsDual)
                {
                    newList.Add(new WizardFlowRateSettingsDual((WizardFlowRateSettingsDual)s));
                }
                else if (s is WizardFlowRateSettings)
                {
                    newList.Add(new WizardFlowRateSettings((WizardFlowRateSettings)s));
                }
                else if (s is WizardFlowRateSetting)
                {
                    newList.Add(new WizardFlowRateSetting((WizardFlowRateSetting)s));
                }
            }
            return newList;
        }
    }

    /// <summary>
    /// Setting with a single on/off value. GetValueAsString shows it as the localized text for
    /// "txtOn" or "txtOff".
    /// </summary>
    [Serializable()]
    public class WizardBooleanSetting : WizardSettingBase
    {
        
        [XmlAttribute(AttributeName = "currentVal")]
        public bool CurrentValue
        {
            get;
            set;
        }
        [XmlAttribute(AttributeName = "defaultVal")]
        public bool DefaultValue
        {
            get;
            set;
        }

        public WizardBooleanSetting()
            : base()
        {
            // nothing to do
        }

        /// <summary>
        /// Chains to the parameterless constructor so ValueCount is 1. DefaultValue keeps its
        /// default of false.
        /// </summary>
        public WizardBooleanSetting(string pKey, bool pValue)
            : this()
        {
            Key = pKey;
            CurrentValue = pValue;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public WizardBooleanSetting(WizardBooleanSetting pOld)
        {
            // Assigns all four properties itself rather than calling the base copy constructor.
            Key = pOld.Key;
            CurrentValue = pOld.CurrentValue;
            DefaultValue = pOld.DefaultValue;
            ValueCount = pOld.ValueCount;
        }
    }
    /// <summary>
    /// Setting whose value is free text. GetValueAsString has no branch for this type, so it
    /// displays as an empty value.
    /// </summary>
    [Serializable()]
    public class WizardStringSetting : WizardSettingBase
    {
        
        [XmlAttribute(AttributeName = "currentVal")]
        public string CurrentValue
        {
            get;
            set;
        }
        [XmlAttribute(AttributeName = "defaultVal")]
        public string DefaultValue
        {
            get;
            set;
        }


        public WizardStringSetting(WizardStringSetting pOld)
        {
            Key = pOld.Key;
            ValueCount = pOld.ValueCount;
            CurrentValue = pOld.CurrentValue;
            DefaultValue = pOld.DefaultValue;
        }

        public WizardStringSetting()
        {
            // nothing to do
        }
    }

    /// <summary>
    /// Setting that groups a nested list of other settings. Its own XmlInclude attributes name the
    /// types allowed in that nested list.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(WizardBooleanSetting))]
    [XmlInclude(typeof(WizardNumberSetting))]
    [XmlInclude(typeof(WizardPickSetting))]
    public class WizardTipSetting : WizardSettingBase
    {
        public List<WizardSettingBase> Settings
        {
            get;
            set;
        }
        
        /// <summary>
        /// Copy constructor.
        /// </summary>
        public WizardTipSetting(WizardTipSetting pOld)
        {
            Key = pOld.Key;
            ValueCount = pOld.ValueCount;
            // CopyList makes the nested list an independent deep copy, so the copy shares no
            // setting objects with pOld. It throws if pOld.Settings is null.
            Settings = CopyList(pOld.Settings);

        }

        /// <summary>
        /// Settings stays null here until it is assigned, for example by the serializer.
        /// </summary>
        public WizardTipSetting()
        {
            // nothing to do
        }
    }


    /// <summary>
    /// Pairs a version string with a list of settings. WizardSettings holds two of these, one for
    /// last-used values and one for advanced values.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(WizardTipSetting))]
    [XmlInclude(typeof(WizardBooleanSetting))]
    [XmlInclude(typeof(WizardPickSetting))]
    [XmlInclude(typeof(WizardPickSettingDual))]
    [XmlInclude(typeof(WizardStringSetting))]
    [XmlInclude(typeof(WizardFlowRateSettingsDual))]
    [XmlInclude(typeof(WizardNumberSettingDual))]
    [XmlInclude(typeof(DispenseStepsList))]
    [XmlInclude(typeof(WizardFlowRateSettings))]
    [XmlInclude(typeof(WizardNumberSetting))]
    [XmlInclude(typeof(WizardFlowRateSetting))]
    public class WizardVersionSettings
    {
        
        public string Version
        {
            get;
            set;
        }

        public List<WizardSettingBase> Settings
        {
            get;
            set;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public WizardVersionSettings(WizardVersionSettings pOld)
        {
            Version = pOld.Version;
            // Deep copy through CopyList. A null Settings in pOld throws, and entry types that
            // CopyList does not handle are left out.
            Settings = WizardSettingBase.CopyList(pOld.Settings);
        }

        public WizardVersionSettings()
        {
            // nothing to do
        }
    }


    /// <summary>
    /// Holds a task table for a method. Copying duplicates the table.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(WizardPickSetting))]
    [XmlInclude(typeof(WizardTipSetting))]
    [XmlInclude(typeof(WizardPickSettingDual))]
    [XmlInclude(typeof(WizardStringSetting))]
    [XmlInclude(typeof(WizardBooleanSetting))]
    [XmlInclude(typeof(DispenseStepsList))]
    [XmlInclude(typeof(WizardFlowRateSetting))]
    [XmlInclude(typeof(WizardFlowRateSettings))]
    [XmlInclude(typeof(WizardFlowRateSettingsDual))]
    [XmlInclude(typeof(WizardNumberSettingDual))]
    [XmlInclude(typeof(WizardNumberSetting))]

    public class ComplexMethodData
    {
        public System.Data.DataTable Tasks
        {
            get;
            set;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public ComplexMethodData(ComplexMethodData pOld)
        {
            // DataTable.Copy duplicates both structure and rows, so the two objects can be edited
            // independently. A null Tasks throws here.
            Tasks = pOld.Tasks.Copy();
        }

        public ComplexMethodData()
        {
            // nothing to do
        }

    }
    /// <summary>
    /// Per-method data: default pick and number settings, a step table and a list of loop ranges.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(WizardTipSetting))]
    [XmlInclude(typeof(WizardPickSetting))]
    [XmlInclude(typeof(WizardPickSettingDual))]
    [XmlInclude(typeof(WizardStringSetting))]
    [XmlInclude(typeof(WizardBooleanSetting))]
    [XmlInclude(typeof(DispenseStepsList))]
    [XmlInclude(typeof(WizardFlowRateSetting))]
    [XmlInclude(typeof(WizardFlowRateSettings))]
    [XmlInclude(typeof(WizardFlowRateSettingsDual))]
    [XmlInclude(typeof(WizardNumberSettingDual))]
    [XmlInclude(typeof(WizardNumberSetting))]
    [XmlInclude(typeof(LoopType))]

    public class CustomMethodData
    {
        public WizardPickSetting MethodTriggerDefault
        {
            get;
            set;
        }

        public WizardNumberSetting MethodRepeat
        {
            get;
            set;
        }

        public WizardPickSetting MethodInstTextVisibleDefault
        {
            get;
            set;
        }

        public System.Data.DataTable Steps
        {
            get;
            set;
        }

        public List<LoopType> Loops
        {
            get;
            set;
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        public CustomMethodData(CustomMethodData pOld)
        {
            // Each setting is cloned through its own copy constructor, so the copy holds new
            // setting objects rather than references to pOld's.
            MethodTriggerDefault = new WizardPickSetting(pOld.MethodTriggerDefault);
            MethodRepeat = new WizardNumberSetting(pOld.MethodRepeat);            
            MethodInstTextVisibleDefault = new WizardPickSetting(pOld.MethodInstTextVisibleDefault);
            // A null Loops in pOld becomes an empty list, so a copied object never has a null
            // Loops. Steps gets no such handling: a null table throws on Copy.
            Loops = new List<LoopType>();
            if (pOld.Loops != null)
            {
                foreach (LoopType l in pOld.Loops)
                {
                    Loops.Add(new LoopType(l));
                }
            }
            Steps = pOld.Steps.Copy();
        }

        public CustomMethodData()
        {
            // nothing to do
        }
    }

    /// <summary>
    /// A loop over a range of steps, serialized as four XML attributes. Instances sort by LoopStart
    /// alone.
    /// </summary>
    [Serializable()]
    public class LoopType : IComparable<LoopType>
    {
        [XmlAttribute(AttributeName = "LoopStart")]
        public int LoopStart
        {
            get;
            set;
        }

        [XmlAttribute(AttributeName = "LoopEnd")]
        public int LoopEnd
        {
            get;
            set;
        }

        [XmlAttribute(AttributeName = "LoopCount")]
        public int LoopCount
        {
            get;
            set;
        }

        [XmlAttribute(AttributeName = "LoopID")]
        public int LoopID
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults give an empty range at 0, a count of 1 and an ID of -1 until a caller assigns
        /// one.
        /// </summary>
        public LoopType() 
        {
            LoopStart = 0;
            LoopEnd = 0;
            LoopCount = 1;
            LoopID = -1;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public LoopType(LoopType pOld)
        {
            LoopStart = pOld.LoopStart;
            LoopEnd = pOld.LoopEnd;
            LoopCount = pOld.LoopCount;
            LoopID = pOld.LoopID;
        }

        public LoopType(int pLoopStart, int pLoopEnd, int pLoopCount, int pLoopID)
        {
            LoopStart = pLoopStart;
            LoopEnd = pLoopEnd;
            LoopCount = pLoopCount;
            LoopID = pLoopID;
        }

        #region IComparable<LoopType> Members
        /// <summary>
        /// Orders loops by LoopStart only, so List.Sort puts a loop starting at 2 before one
        /// starting at 5. Two loops with equal starts compare as 0 whatever their ends, and their
        /// order after sorting is not fixed. A null other throws.
        /// </summary>
        public int CompareTo(LoopType other)
        {
            return this.LoopStart.CompareTo(other.LoopStart);
        }
        #endregion
    }
    /// <summary>
    /// Setting whose value is a table of dispense steps. GetValueAsString displays only its row
    /// count.
    /// </summary>
    [Serializable()]
    public class DispenseStepsList : WizardSettingBase
    {

        public System.Data.DataTable DispenseSteps
        {
            get;
            set;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public DispenseStepsList(DispenseStepsList pOld)
        {
            Key = pOld.Key;
            ValueCount = pOld.ValueCount;
            // Copies the table's structure and rows. A null DispenseSteps throws.
            DispenseSteps = pOld.DispenseSteps.Copy();
        }

        public DispenseStepsList()
        {
            // nothing to do
        }

    }
    /// <summary>
    /// Top-level wizard settings: scalar attributes plus two setting lists, with methods that
    /// render those lists as display text.
    /// </summary>
    [Serializable()]

    public class WizardSettings
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name
        {
            get;
            set;
        }
        [XmlAttribute(AttributeName = "instruction")]
        public string Instruction
        {
            get;
            set;
        }

        [XmlAttribute(AttributeName = "loopCount")]
        public int LoopCount
        {
            get;
            set;
        }

        [XmlAttribute(AttributeName = "readOnly")]
        public bool ReadOnly
        {
            get;
            set;
        }
        [XmlAttribute(AttributeName = "ValveType")]
        public string ValveType
        {
            get;
            set;
        }
        [XmlAttribute(AttributeName = "LeftSyringeVol")]
        public int LeftSyringeVol
        {
            get;
            set;
        }
        [XmlAttribute(AttributeName = "RightSyringeVol")]
        public int RightSyringeVol
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the setting for displaying mix.
        /// </summary>
        private bool DisplayMix()
        {
            // Mix is shown by default when AdvancedSettings has no "MixMode" entry. The first
            // entry with that key wins, and the cast throws InvalidCastException if that entry is
            // not a boolean setting.
            bool displayMix = true;
            foreach (WizardSettingBase s in AdvancedSettings.Settings)
            {
                if (s.Key == "MixMode")
                {
                    displayMix = ((WizardBooleanSetting)s).CurrentValue;
                    break;
                }
            }
            return displayMix;
        }

        /// <summary>
        /// Returns the setting for displaying air gap.
        /// </summary>
        private bool DisplayAirGap()
        {
            // Air gap is hidden by default when there is no "AirGapTrigger" entry. Otherwise it is
            // hidden only when the trigger's value is "Off". Like DisplayMix, this throws if
            // AdvancedSettings or its list is null.
            bool displayAirGap = false;
            foreach (WizardSettingBase s in AdvancedSettings.Settings)
            {
                if (s.Key == "AirGapTrigger")
                {
                    displayAirGap = ((WizardPickSetting)s).CurrentValue != "Off";
                    break;
                }
            }
            return displayAirGap;
        }

        public WizardVersionSettings LastUsedSettings
        {
            get;
            set;
        }

        public WizardVersionSettings AdvancedSettings
        {
            get;
            set;
        }
        
        /// <summary>
        /// Constructor, inits string variables.
        /// </summary>
        public WizardSettings()
        {
            // Name stays null, and both settings lists stay null. The read and list methods throw
            // until LastUsedSettings and AdvancedSettings are assigned.
            this.LoopCount = 0;
            this.Instruction = string.Empty;
            this.ValveType = string.Empty;
            this.LeftSyringeVol = 0;
            this.RightSyringeVol = 0;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public WizardSettings(WizardSettings pOld)
        {
            this.Name = pOld.Name;
            this.Instruction = pOld.Instruction;
            this.LoopCount = pOld.LoopCount;
            this.ReadOnly = pOld.ReadOnly;
            this.ValveType = pOld.ValveType;
            this.LeftSyringeVol = pOld.LeftSyringeVol;
            this.RightSyringeVol = pOld.RightSyringeVol;
            // Both lists are deep-copied through the WizardVersionSettings copy constructor, which
            // requires pOld to have both of them and their Settings non-null.
            this.LastUsedSettings = new WizardVersionSettings(pOld.LastUsedSettings);
            this.AdvancedSettings = new WizardVersionSettings(pOld.AdvancedSettings);
        }

        /// <summary>
        /// Read the advanced settings and return a string.
        /// </summary>
        public string ReadAdvancedSettings()
        {
            // Builds one "label: value" line ending in "\r\n" for each advanced setting, in list
            // order, including a trailing "\r\n" after the last line. An empty list gives an empty
            // string.
            string textToDisplay = string.Empty;
            foreach (WizardSettingBase s in this.AdvancedSettings.Settings)
            {
                // don't display air gap if no air gap
                if (s.Key == "AirGapDelay" && !(this.DisplayAirGap()))
                {
                    // DisplayAirGap scans the whole advanced list again each time an "AirGapDelay"
                    // entry is met.
                    continue;
                }
                // The setting key doubles as the resource key for its localized label.
                textToDisplay += Quasavel.RENTELIO.Common.StringResources.StringDictionary.GetDefaultResource().GetStringWithStoredCulture(s.Key);
                textToDisplay += ": ";
                textToDisplay += this.GetValueAsString(s);
                textToDisplay += "\r\n";
            }
            return textToDisplay;
        }

        /// <summary>
        /// Returns the advanced settings in an easier to use data structure like a List
        /// </summary>
        public List<string> GetAdvancedSettingsAsStringList()
        {
            // Produces the same lines as ReadAdvancedSettings, one element per setting with no
            // line terminators. The two methods apply the same skip rule and should be changed
            // together.
            List<string> textToDisplayList = new List<string>();
            string textToDisplay = string.Empty;
            foreach (WizardSettingBase s in this.AdvancedSettings.Settings)
            {
                // don't display air gap if no air gap
                if (s.Key == "AirGapDelay" && !(this.DisplayAirGap()))
                {
                    continue;
                }
                textToDisplay = Quasavel.RENTELIO.Common.StringResources.StringDictionary.GetDefaultResource().GetStringWithStoredCulture(s.Key);
                textToDisplay += ": ";
                textToDisplay += this.GetValueAsString(s);
                textToDisplayList.Add(textToDisplay);
            }
            return textToDisplayList;
        }

        /// <summary>
        /// Returns the basic settings in an easier to use data structure like a List
        /// </summary>
        public List<string> GetBasicSettingsAsStringList()
        {
            // The loop line comes first and appears for any non-zero LoopCount, negative values
            // included. Example: LoopCount 3 gives the txtLoop label followed by ": 3".
            List<string> textToDisplayList = new List<string>();
            string textToDisplay = string.Empty;
            if (this.LoopCount != 0)
            {
                textToDisplay = Quasavel.RENTELIO.Common.StringResources.StringDictionary.GetDefaultResource().GetStringWithStoredCulture("txtLoop");
                textToDisplay += ": ";
                textToDisplay += this.LoopCount.ToString();
                textToDisplayList.Add(textToDisplay);
            }

            foreach (WizardSettingBase s in this.LastUsedSettings.Settings)
            {
                // Entries come from LastUsedSettings, but the mix and air-gap flags are read from
                // AdvancedSettings, so MixVolume and AirGapVolume are hidden according to the
                // advanced values.
                if ((s.Key == "MixVolume" && this.DisplayMix() == false) || (s.Key == "AirGapVolume" && this.DisplayAirGap() == false))
                    continue;
                textToDisplay = Quasavel.RENTELIO.Common.StringResources.StringDictionary.GetDefaultResource().GetStringWithStoredCulture(s.Key);
                textToDisplay += ": ";
                textToDisplay += this.GetValueAsString(s);
                textToDisplayList.Add(textToDisplay);
            }
            return textToDisplayList;
        }

        /// <summary>
        /// Reads the settings and returns a string to display with it.
        /// </summary>
        public string ReadBasicSettings()
        {
            // String form of GetBasicSettingsAsStringList, with each line ending in "\r\n"; with
            // LoopCount 0 and an empty list it returns an empty string.
            string textToDisplay = string.Empty;
            if (this.LoopCount != 0)
            {

                textToDisplay = Quasavel.RENTELIO.Common.StringResources.StringDictionary.GetDefaultResource().GetStringWithStoredCulture("txtLoop");
                textToDisplay += ": ";
                textToDisplay += this.LoopCount.ToString();
                textToDisplay += "\r\n";
            }
            foreach (WizardSettingBase s in this.LastUsedSettings.Settings)
            {
                if ((s.Key == "MixVolume" && this.DisplayMix() == false) || (s.Key == "AirGapVolume" && this.DisplayAirGap() == false))
                    continue;
                textToDisplay += Quasavel.RENTELIO.Common.StringResources.StringDictionary.GetDefaultResource().GetStringWithStoredCulture(s.Key);
                textToDisplay += ": ";
                textToDisplay += this.GetValueAsString(s);
                textToDisplay += "\r\n";
            }
            return textToDisplay;
        }
        
        /// <summary>
        /// Returns a string as the value of the setting setting regardless of the actual data type.
        /// </summary>
        public string GetValueAsString(WizardSettingBase s)
        {

            // Types with no branch below, such as string, flow-rate and dual settings, and a null
            // argument all fall through and return an empty string.
            string sValue = "";

            // A switch wouldn't work, for b19122
            if (s is WizardBooleanSetting)
            {
                // Booleans are shown as localized text rather than True/False.
                sValue = Quasavel.RENTELIO.Common.StringResources.StringDictionary.GetDefaultResource().GetStringWithStoredCulture
                    (((WizardBooleanSetting)s).CurrentValue ? "txtOn" : "txtOff");
            }
            else if (s is WizardPickSetting)
            {
                if (s.Key == "TipData")
                {
                    // For "TipData" the current value is itself used as a resource key and is
                    // shown translated; other pick values are shown as stored.
                    sValue = Quasavel.RENTELIO.Common.StringResources.StringDictionary.GetDefaultResource().GetStringWithStoredCulture
                        (((WizardPickSetting)s).CurrentValue.ToString());
                }
                else
                {
                    sValue = ((WizardPickSetting)s).CurrentValue.ToString();
                }
            }
            else if (s is WizardNumberSetting)
            {
                // If number of aliquots - dont display in ml. #2641
                if (s.Key == "NumberOfAliquots" || s.Key == "MixCount")
                {
                    WizardNumberSetting wns = (WizardNumberSetting)s;
                    // These counts are returned unscaled, leaving the branch before the division
                    // below.
                    return wns.CurrentValue.ToString();
                }
                // If Timer Period - dont display in ml. 4716
                if (s.Key == "TimerPeriod")
                {
                    WizardNumberSetting wns = (WizardNumberSetting)s;
                    return wns.CurrentValue.ToString();
                }

                // Other numbers are divided by 1000 and formatted with at most one decimal, using
                // the current culture's decimal separator: 1500 gives "1.5" and 2000 gives "2".
                double dValue = ((WizardNumberSetting)s).CurrentValue;
                sValue = (dValue / 1000.0).ToString("0.#");
            }
            else if (s is WizardTipSetting)
            {
                // Tip settings show no value, so their line ends with ": ".
                ;
            }
            else if (s is DispenseStepsList)
            {
                DispenseStepsList dslValue = (DispenseStepsList)s;
                // A dispense-step list shows its row count, so three rows display as "3". A null
                // table throws.
                sValue = dslValue.DispenseSteps.Rows.Count.ToString();
            }

            return sValue;
        }
    }

    #endregion
}
