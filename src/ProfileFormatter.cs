/*
 * Saves chosen device properties of a control to a text file and builds new property objects back
 * from such a file. Save filters a property list by a list of names. It turns each match into a
 * PropertyValue made from the property's Name, the runtime type and value of Current and, for
 * indexed kinds, its Index, and writes each one's String as a line. Load gives each line's text to
 * a PropertyValue through the same String member. It then picks the property kind by comparing the
 * line's Name with names from the DXMBaseControl given to the constructor, and converts Value and
 * Index into a new property. Both methods open the path held in FileName, so it must be set before
 * either call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    /// <summary>
    /// Holds one control and one file path across calls. The two list fields are replaced on every
    /// Save and Load does not read them, so saving one selection and loading some file are
    /// independent operations.
    /// </summary>
    public class ProfileFormatter
    {
        /// <summary>
        /// Shared by Save and Load. It stays null until FileName is set, and the StreamWriter or
        /// StreamReader constructor throws ArgumentNullException for a null path.
        /// </summary>
        private string fileName;
        /// <summary>
        /// Entries chosen for the last Save. An entry selects each property whose Name it contains,
        /// or, for indexed kinds, the one whose Name followed by Index equals it exactly.
        /// </summary>
        private List<string> propNameList;
        /// <summary>
        /// Starts as the control's own list and is replaced by the list passed to Save. The loops
        /// in Save read the argument, which this field then points to as well.
        /// </summary>
        private List<KVL_BaseProperty> propList;
        /// <summary>
        /// Load reads a property from this control for every branch test, to get the reference name
        /// that a line is compared with.
        /// </summary>
        private DXMBaseControl baseControl;

        /// <summary>
        /// baseControl must not be null: its propList is read right away, so a null argument throws
        /// NullReferenceException here.
        /// </summary>
        public ProfileFormatter(DXMBaseControl baseControl)
        {
            this.baseControl = baseControl;
            // Only the reference is stored, not a copy, so changes to the control's list show up
            // here until Save replaces the field.
            this.propList = baseControl.propList;
        }

        /// <summary>
        /// muss zuerst vor "Save" aufgerufen werden um Filename anzugeben
        /// </summary>
        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                // No check is made here. An empty or invalid path fails only when Save or Load
                // opens the file, and changing it between calls lets one formatter read a
                // different file than the one it wrote.
                this.fileName = value;
            }
        }

        /// <summary>
        /// Writes one line per selected property to FileName, replacing any existing file. Lines
        /// follow the order of propNameList, then of propList within each entry. FileName must be
        /// set first. Any exception, including a null or invalid FileName, is logged and passed on
        /// to the caller.
        /// </summary>
        public void Save(List<KVL_BaseProperty> propList, List<string> propNameList)
        {
            // Both arguments replace the stored lists on every call; nothing from an earlier Save
            // is merged in.
            this.propList = propList;
            this.propNameList = propNameList;

            // All entries are collected first and the file is opened only after both loops finish.
            // A failure while collecting, such as a null Current, therefore leaves any existing
            // file untouched.
            List<PropertyValue> profileList = new List<PropertyValue>();
            try
            {
                //loop to search all properties which are in the Name-List
                foreach (string listName in this.propNameList)
                {
                    //compare all properties in the Name-List with properties in the input-propList
                    foreach (KVL_BaseProperty prop in propList)
                    {
                        // This is a substring test, not equality. One entry can select several
                        // properties whose Names occur in it, and a property picked by several
                        // entries is added once per entry, in entry order. Duplicate entries in
                        // the name list give duplicate lines. Several branches below narrow this
                        // with an exact comparison for their kinds.
                        if (listName.Contains(prop.Name))
                        {
                            // Branches are tried top to bottom and at most one runs per property.
                            // A property whose kind has no branch passes the name test but adds
                            // nothing.
                            if (prop is DeviceNameProperty)
                            {
                                // GetType returns the runtime type of Current, so a value of a
                                // derived type is recorded with that derived type. If Current is
                                // null, GetType throws NullReferenceException; the catch logs it
                                // and rethrows, and no file is written.
                                PropertyValue propVal = new PropertyValue(prop.Name, ((prop as DeviceNameProperty).Current).GetType(), (prop as DeviceNameProperty).Current);
                                // The order in which entries are added here is the order of the
                                // lines in the file.
                                profileList.Add(propVal);
                            }
                            else if (prop is SerialNumberProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, ((prop as SerialNumberProperty).Current).GetType(), (prop as SerialNumberProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is FunctionModelIDProperty)
                            {
                                // Like the two kinds above, this branch needs only the substring
                                // match; the two-part PropertyValue holds the value and its type,
                                // with no index.
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as FunctionModelIDProperty).Current.GetType(), (prop as FunctionModelIDProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is FunctionModelVersionProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as FunctionModelVersionProperty).Current.GetType(), (prop as FunctionModelVersionProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is RevisionProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as RevisionProperty).Current.GetType(), (prop as RevisionProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is SoftwareVersionProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as SoftwareVersionProperty).Current.GetType(), (prop as SoftwareVersionProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is FirmwareVersionProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as FirmwareVersionProperty).Current.GetType(), (prop as FirmwareVersionProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is HardwareVersionProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as HardwareVersionProperty).Current.GetType(), (prop as HardwareVersionProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is PingProperty)
                            {
                                // Action-style kinds such as this one are written like any
                                // setting: whatever Current holds at save time goes to the file.
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as PingProperty).Current.GetType(), (prop as PingProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is RestartProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as RestartProperty).Current.GetType(), (prop as RestartProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is OutputEnableProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as OutputEnableProperty).Current.GetType(), (prop as OutputEnableProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is LoadSettingsProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as LoadSettingsProperty).Current.GetType(), (prop as LoadSettingsProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is SaveSettingsProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as SaveSettingsProperty).Current.GetType(), (prop as SaveSettingsProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is StartupSettingsProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as StartupSettingsProperty).Current.GetType(), (prop as StartupSettingsProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is ShowMeasureFrameProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as ShowMeasureFrameProperty).Current.GetType(), (prop as ShowMeasureFrameProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is MeasureFrameColorProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as MeasureFrameColorProperty).Current.GetType(), (prop as MeasureFrameColorProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is MeasureWindowProperty)
                            {
                                // Indexed kinds need an exact match with Name followed by Index as
                                // text, which tells instances sharing one Name apart. For example,
                                // with Name "W" and Index 2 the key is "W2", so entry "W2" writes
                                // it. Entry "W12" also contains "W" but equals neither key, so it
                                // writes only the instance with Index 12.
                                if (prop.Name + (prop as MeasureWindowProperty).Index.ToString() == listName)
                                {
                                    // The five-argument form also records Index and its type. Load
                                    // later reads an index back from each line's Index and passes
                                    // it to the indexed constructors.
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as MeasureWindowProperty).Current.GetType(), (prop as MeasureWindowProperty).Current, (prop as MeasureWindowProperty).Index.GetType(), (prop as MeasureWindowProperty).Index);
                                    profileList.Add(propVal);
                                }
                            }
                            else if (prop is MeasureValuesProperty)
                            {
                                // Same Name-plus-Index rule as the branch above; an entry must
                                // name one instance exactly.
                                if (prop.Name + (prop as MeasureValuesProperty).Index.ToString() == listName)
                                {
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as MeasureValuesProperty).Current.GetType(), (prop as MeasureValuesProperty).Current, (prop as MeasureValuesProperty).Index.GetType(), (prop as MeasureValuesProperty).Index);
                                    profileList.Add(propVal);
                                }
                            }
                            else if (prop is AETProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as AETProperty).Current.GetType(), (prop as AETProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is AGCProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as AGCProperty).Current.GetType(), (prop as AGCProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is AutomaticLevelProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as AutomaticLevelProperty).Current.GetType(), (prop as AutomaticLevelProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is GainProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as GainProperty).Current.GetType(), (prop as GainProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is ExposureModeProperty)
                            {
                                // Here the substring test is tightened to equality. An entry that
                                // only contains this Name as part of a longer text does not also
                                // write this property.
                                if (prop.Name == listName)
                                {
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as ExposureModeProperty).Current.GetType(), (prop as ExposureModeProperty).Current);
                                    profileList.Add(propVal);
                                }
                            }
                            else if (prop is ExposureProperty)
                            {
                                // Equality again. Without it, every entry that contains this Name
                                // within a longer name would add an extra line for this property.
                                if (prop.Name == listName)
                                {
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as ExposureProperty).Current.GetType(), (prop as ExposureProperty).Current);
                                    profileList.Add(propVal);
                                }
                            }
                            else if (prop is ExposureSequenceModeProperty)
                            {
                                // Exact match, so entries that contain this Name as part of other
                                // text do not select it.
                                if (prop.Name == listName)
                                {
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as ExposureSequenceModeProperty).Current.GetType(), (prop as ExposureSequenceModeProperty).Current);
                                    profileList.Add(propVal);
                                }
                            }
                            else if (prop is ExposureSequenceListProperty)
                            {
                                // Indexed kind: only the entry equal to Name plus this instance's
                                // Index writes it. Each instance in the list gets its own line
                                // when its own key is listed.
                                if (prop.Name + (prop as ExposureSequenceListProperty).Index.ToString() == listName)
                                {
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as ExposureSequenceListProperty).Current.GetType(), (prop as ExposureSequenceListProperty).Current, (prop as ExposureSequenceListProperty).Index.GetType(), (prop as ExposureSequenceListProperty).Index);
                                    profileList.Add(propVal);
                                }

                            }
                            else if (prop is TriggerProperty)
                            {
                                // Exact equality is required for this kind as well.
                                if (prop.Name == listName)
                                {
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as TriggerProperty).Current.GetType(), (prop as TriggerProperty).Current);
                                    profileList.Add(propVal);
                                }
                            }
                            else if (prop is ReadoutTimeProperty)
                            {
                                // Kinds like this one keep the plain substring test, so any entry
                                // containing their Name writes them.
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as ReadoutTimeProperty).Current.GetType(), (prop as ReadoutTimeProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is PixelClockProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as PixelClockProperty).Current.GetType(), (prop as PixelClockProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is BinningProperty)
                            {
                                // Composite values are passed to PropertyValue unchanged, together
                                // with their runtime type. Turning them into text is left to
                                // PropertyValue.String.
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as BinningProperty).Current.GetType(), (prop as BinningProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is ColorCodingProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as ColorCodingProperty).Current.GetType(), (prop as ColorCodingProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is ImageSizeProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as ImageSizeProperty).Current.GetType(), (prop as ImageSizeProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is TimeBetweenFramesProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as TimeBetweenFramesProperty).Current.GetType(), (prop as TimeBetweenFramesProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is TriggerTimerProperty)
                            {
                                // Exact equality only; entries that merely contain this Name are
                                // ignored for this kind.
                                if (prop.Name == listName)
                                {
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as TriggerTimerProperty).Current.GetType(), (prop as TriggerTimerProperty).Current);
                                    profileList.Add(propVal);
                                }
                            }
                            else if (prop is ReadoutAreaProperty)
                            {
                                // With equality here, only the entry exactly equal to this Name
                                // writes the property, even if other entries contain it.
                                if (prop.Name == listName)
                                {
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as ReadoutAreaProperty).Current.GetType(), (prop as ReadoutAreaProperty).Current);
                                    profileList.Add(propVal);
                                }
                            }
                            else if (prop is ReadoutAreaDomainProperty)
                            {
                                // Indexed kind with the exact Name-plus-Index key. Load uses a
                                // different control instance to find its reference name than it
                                // does for the other indexed kinds.
                                if (prop.Name + (prop as ReadoutAreaDomainProperty).Index.ToString() == listName)
                                {
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as ReadoutAreaDomainProperty).Current.GetType(), (prop as ReadoutAreaDomainProperty).Current, (prop as ReadoutAreaDomainProperty).Index.GetType(), (prop as ReadoutAreaDomainProperty).Index);
                                    profileList.Add(propVal);
                                }
                            }
                            else if (prop is FrameMaskProperty)
                            {
                                // Not indexed and not tightened, so the substring match alone
                                // decides.
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as FrameMaskProperty).Current.GetType(), (prop as FrameMaskProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is PacketSizeProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as PacketSizeProperty).Current.GetType(), (prop as PacketSizeProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is AutoWhitesetProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as AutoWhitesetProperty).Current.GetType(), (prop as AutoWhitesetProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is ColorBalanceProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as ColorBalanceProperty).Current.GetType(), (prop as ColorBalanceProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is ColorSaturationProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as ColorSaturationProperty).Current.GetType(), (prop as ColorSaturationProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is LightSourceProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as LightSourceProperty).Current.GetType(), (prop as LightSourceProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is GammaIndexProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as GammaIndexProperty).Current.GetType(), (prop as GammaIndexProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is BrightnessProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as BrightnessProperty).Current.GetType(), (prop as BrightnessProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is ContrastProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as ContrastProperty).Current.GetType(), (prop as ContrastProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is SharpnessProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as SharpnessProperty).Current.GetType(), (prop as SharpnessProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is LineGeneratorShowProperty)
                            {
                                // The three line generator kinds in this run are indexed, and each
                                // needs its own exact key per instance.
                                if (prop.Name + (prop as LineGeneratorShowProperty).Index.ToString() == listName)
                                {
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as LineGeneratorShowProperty).Current.GetType(), (prop as LineGeneratorShowProperty).Current, (prop as LineGeneratorShowProperty).Index.GetType(), (prop as LineGeneratorShowProperty).Index);
                                    profileList.Add(propVal);
                                }
                            }
                            else if (prop is LineGeneratorPositionProperty)
                            {
                                if (prop.Name + (prop as LineGeneratorPositionProperty).Index.ToString() == listName)
                                {
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as LineGeneratorPositionProperty).Current.GetType(), (prop as LineGeneratorPositionProperty).Current, (prop as LineGeneratorPositionProperty).Index.GetType(), (prop as LineGeneratorPositionProperty).Index);
                                    profileList.Add(propVal);
                                }
                            }
                            else if (prop is LineGeneratorStyleProperty)
                            {
                                if (prop.Name + (prop as LineGeneratorStyleProperty).Index.ToString() == listName)
                                {
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as LineGeneratorStyleProperty).Current.GetType(), (prop as LineGeneratorStyleProperty).Current, (prop as LineGeneratorStyleProperty).Index.GetType(), (prop as LineGeneratorStyleProperty).Index);
                                    profileList.Add(propVal);
                                }
                            }
                            else if (prop is LineGeneratorSizeProperty)
                            {
                                // Unlike the three kinds above, this one has no index, so a single
                                // value is written under the substring match.
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as LineGeneratorSizeProperty).Current.GetType(), (prop as LineGeneratorSizeProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is IOModeProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as IOModeProperty).Current.GetType(), (prop as IOModeProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is IOPortProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as IOPortProperty).Current.GetType(), (prop as IOPortProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is ExtSerialPortBaudrateProperty)
                            {
                                // The value is written as held; Load later reads it back as a
                                // byte.
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as ExtSerialPortBaudrateProperty).Current.GetType(), (prop as ExtSerialPortBaudrateProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is ExtSerialDataProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as ExtSerialDataProperty).Current.GetType(), (prop as ExtSerialDataProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is PatternGeneratorProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as PatternGeneratorProperty).Current.GetType(), (prop as PatternGeneratorProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is BITStatusProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as BITStatusProperty).Current.GetType(), (prop as BITStatusProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is TemperatureStatusProperty)
                            {
                                // Indexed kind: each instance is written only for its own exact
                                // Name-plus-Index entry.
                                if (prop.Name + (prop as TemperatureStatusProperty).Index.ToString() == listName)
                                {
                                    PropertyValue propVal = new PropertyValue(prop.Name, (prop as TemperatureStatusProperty).Current.GetType(), (prop as TemperatureStatusProperty).Current, (prop as TemperatureStatusProperty).Index.GetType(), (prop as TemperatureStatusProperty).Index);
                                    profileList.Add(propVal);
                                }
                            }
                            else if (prop is SignatureModeProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as SignatureModeProperty).Current.GetType(), (prop as SignatureModeProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is SignatureDataDateTimeProperty)
                            {
                                // Written like the other non-indexed kinds; how a value of this
                                // type becomes text is decided by PropertyValue.
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as SignatureDataDateTimeProperty).Current.GetType(), (prop as SignatureDataDateTimeProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is SignatureDataTextProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as SignatureDataTextProperty).Current.GetType(), (prop as SignatureDataTextProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is SignatureDataTimeoutProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as SignatureDataTimeoutProperty).Current.GetType(), (prop as SignatureDataTimeoutProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is SignaturePublicKeyProperty)
                            {
                                // A value of this kind goes to the plain text file in whatever
                                // form PropertyValue.String gives it, like every other entry.
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as SignaturePublicKeyProperty).Current.GetType(), (prop as SignaturePublicKeyProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is CoolingModeProperty)
                            {
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as CoolingModeProperty).Current.GetType(), (prop as CoolingModeProperty).Current);
                                profileList.Add(propVal);
                            }
                            else if (prop is SlowScanProperty)
                            {
                                // A property of a kind not listed up to here is skipped silently,
                                // even when its Name matched an entry.
                                PropertyValue propVal = new PropertyValue(prop.Name, (prop as SlowScanProperty).Current.GetType(), (prop as SlowScanProperty).Current);
                                profileList.Add(propVal);
                            }
                        }
                    }
                }

                // Built with only a path, StreamWriter creates the file or overwrites an existing
                // one and writes UTF-8. The using block flushes and closes it even if a write
                // throws.
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    foreach (PropertyValue line in profileList)
                    {
                        // One line per collected entry, in collection order. An empty selection
                        // still produces an existing, empty file.
                        writer.WriteLine(line.String);
                    }
                }
            }
            catch (Exception exc)
            {
                // Only the exception's message reaches the log, as a warning.
                Logger.Write("ProfileFormatter", "Error in Save: " + exc.Message, Logger.TYPE_WARNING);
                // A bare throw keeps the original stack trace, so callers see the real failure.
                // Load, by contrast, does not rethrow.
                throw;
            }
        }

        /// <summary>
        /// Returns new property objects, one per line whose name is recognised, in file order;
        /// lines with other names are skipped. Errors are logged and not rethrown. A file that
        /// cannot be opened yields an empty list, and a bad value partway through yields only the
        /// properties built before it.
        /// </summary>
        public List<KVL_BaseProperty> Load()
        {
            // Created outside the try so that the partly filled list survives a failure and is
            // still returned.
            List<KVL_BaseProperty> retList = new List<KVL_BaseProperty>();
            try
            {
                // The whole file is read before any conversion, so it is already closed while
                // property objects are built.
                List<PropertyValue> propValList = new List<PropertyValue>();
                using (StreamReader sr = new StreamReader(fileName))
                {
                    // Reads to the end. An empty file gives no lines and an empty result. A final
                    // newline adds no empty entry, because ReadLine consumes it and EndOfStream
                    // then reports true.
                    while (sr.EndOfStream == false)
                    {
                        // A fresh PropertyValue for each line, so nothing carries over from one
                        // line to the next.
                        PropertyValue tempLine = new PropertyValue();
                        // Setting String is how each line's text reaches PropertyValue. The Name,
                        // Value and Index tested and converted below all come from it.
                        tempLine.String = sr.ReadLine();
                        propValList.Add(tempLine);
                    }
                }
                // Results keep file order, and duplicate lines produce duplicate properties.
                foreach (PropertyValue line in propValList)
                {
                    // Reference names come from the control's current property objects, so names
                    // in the file must match what the control reports now. Each line goes through
                    // the branches top to bottom and the first match wins.
                    if (line.Name == this.baseControl.ExposureMode.Name)
                    {
                        // Convert.ToByte throws for non-numeric text and for values outside 0 to
                        // 255, for example 300. Either exception ends the whole loop through the
                        // catch below.
                        retList.Add(new ExposureModeProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.AET.Name)
                    {
                        // When Value holds text, only True or False in any letter case converts.
                        // Other text throws and stops the load at this line.
                        retList.Add(new AETProperty(Convert.ToBoolean(line.Value)));
                    }
                    else if (line.Name == this.baseControl.AGC.Name)
                    {
                        retList.Add(new AGCProperty(Convert.ToBoolean(line.Value)));
                    }
                    else if (line.Name == this.baseControl.AutomaticLevel.Name)
                    {
                        retList.Add(new AutomaticLevelProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.Gain.Name)
                    {
                        // UInt16 allows 0 to 65535; a stored 70000 throws OverflowException.
                        retList.Add(new GainProperty(Convert.ToUInt16(line.Value)));
                    }
                    else if (line.Name == this.baseControl.Exposure.Name)
                    {
                        // A cast rather than a Convert call, so it depends on Value already being,
                        // or converting to, a KExposureTime; otherwise the load stops here.
                        retList.Add(new ExposureProperty((KExposureTime)line.Value));
                    }
                    else if (line.Name == this.baseControl.ExposureSequenceMode.Name)
                    {
                        retList.Add(new ExposureSequenceModeProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.Trigger.Name)
                    {
                        retList.Add(new TriggerProperty(Convert.ToBoolean(line.Value)));
                    }
                    else if (line.Name == this.baseControl.ReadoutTime.Name)
                    {
                        // UInt32 allows 0 to 4294967295, so a negative value such as -1 throws.
                        retList.Add(new ReadoutTimeProperty(Convert.ToUInt32(line.Value)));
                    }
                    else if (line.Name == this.baseControl.PixelClock.Name)
                    {
                        retList.Add(new PixelClockProperty(Convert.ToUInt32(line.Value)));
                    }
                    else if (line.Name == this.baseControl.Binning.Name)
                    {
                        retList.Add(new BinningProperty((KBinningHV)line.Value));
                    }
                    else if (line.Name == this.baseControl.DeviceName.Name)
                    {
                        // String kinds take the text form of Value. A null Value throws
                        // NullReferenceException at the ToString call.
                        retList.Add(new DeviceNameProperty(line.Value.ToString()));
                    }
                    else if (line.Name == this.baseControl.SerialNumber.Name)
                    {
                        retList.Add(new SerialNumberProperty(line.Value.ToString()));
                    }
                    else if (line.Name == this.baseControl.FunctionModelID.Name)
                    {
                        retList.Add(new FunctionModelIDProperty(Convert.ToUInt32(line.Value)));
                    }
                    else if (line.Name == this.baseControl.FunctionModelVersion.Name)
                    {
                        // All five version kinds here are cast from Value to KVersion in the same
                        // way, each picked by its own reference name.
                        retList.Add(new FunctionModelVersionProperty((KVersion)line.Value));
                    }
                    else if (line.Name == this.baseControl.Revision.Name)
                    {
                        retList.Add(new RevisionProperty((KVersion)line.Value));
                    }
                    else if (line.Name == this.baseControl.SoftwareVersion.Name)
                    {
                        retList.Add(new SoftwareVersionProperty((KVersion)line.Value));
                    }
                    else if (line.Name == this.baseControl.FirmwareVersion.Name)
                    {
                        retList.Add(new FirmwareVersionProperty((KVersion)line.Value));
                    }
                    else if (line.Name == this.baseControl.HardwareVersion.Name)
                    {
                        retList.Add(new HardwareVersionProperty((KVersion)line.Value));
                    }
                    else if (line.Name == this.baseControl.Ping.Name)
                    {
                        retList.Add(new PingProperty(Convert.ToBoolean(line.Value)));
                    }
                    else if (line.Name == this.baseControl.Restart.Name)
                    {
                        retList.Add(new RestartProperty(Convert.ToBoolean(line.Value)));
                    }
                    else if (line.Name == this.baseControl.OutputEnable.Name)
                    {
                        retList.Add(new OutputEnableProperty(Convert.ToBoolean(line.Value)));
                    }
                    else if (line.Name == this.baseControl.LoadSettings.Name)
                    {
                        // These settings kinds share the byte conversion, so a stored value has to
                        // fit 0 to 255.
                        retList.Add(new LoadSettingsProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.SaveSettings.Name)
                    {
                        retList.Add(new SaveSettingsProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.StartupSettings.Name)
                    {
                        retList.Add(new StartupSettingsProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.ShowMeasureFrame.Name)
                    {
                        retList.Add(new ShowMeasureFrameProperty(Convert.ToBoolean(line.Value)));
                    }
                    else if (line.Name == this.baseControl.MeasureFrameColor.Name)
                    {
                        retList.Add(new MeasureFrameColorProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name.Contains(this.baseControl.MeasureWindow(0).Name))
                    {
                        // The branch test above uses the name of the control's instance at index 0
                        // as the shared name and accepts any line name that contains it. The
                        // instance index comes from line.Index through Convert.ToInt32, which
                        // throws for non-numeric text or values outside the Int32 range.
                        retList.Add(new MeasureWindowProperty(Convert.ToInt32(line.Index), (KArea)line.Value));
                    }
                    else if (line.Name.Contains(this.baseControl.MeasureValues(0).Name))
                    {
                        // Because this test is Contains and the chain stops at the first match, a
                        // line name containing both this name and the one tested just above is
                        // taken by the earlier branch.
                        retList.Add(new MeasureValuesProperty(Convert.ToInt32(line.Index), Convert.ToUInt32(line.Value)));
                    }
                    else if (line.Name == this.baseControl.ColorCoding.Name)
                    {
                        retList.Add(new ColorCodingProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.ImageSize.Name)
                    {
                        // Cast, not converted: Value must already hold a size object of this type.
                        retList.Add(new ImageSizeProperty((KSize)line.Value));
                    }
                    else if (line.Name == this.baseControl.TimeBetweenFrames.Name)
                    {
                        retList.Add(new TimeBetweenFramesProperty(Convert.ToUInt32(line.Value)));
                    }
                    else if (line.Name == this.baseControl.TriggerTimer.Name)
                    {
                        retList.Add(new TriggerTimerProperty(Convert.ToUInt16(line.Value)));
                    }
                    else if (line.Name.Contains(this.baseControl.ReadoutAreaDomain(1).Name))
                    {
                        // The reference name is taken from the control's instance at index 1, not
                        // 0 as for the other indexed kinds; the property built still gets the
                        // index stored in the line. This substring test comes before the
                        // ReadoutArea equality test, so a line whose name contains the domain name
                        // is taken here.
                        retList.Add(new ReadoutAreaDomainProperty(Convert.ToInt32(line.Index), (KArea)line.Value));
                    }
                    else if (line.Name == this.baseControl.ReadoutArea.Name)
                    {
                        retList.Add(new ReadoutAreaProperty((KArea)line.Value));
                    }
                    else if (line.Name == this.baseControl.FrameMask.Name)
                    {
                        // Same area type as the branches above, chosen here only by exact equality
                        // with this name.
                        retList.Add(new FrameMaskProperty((KArea)line.Value));
                    }
                    else if (line.Name == this.baseControl.PacketSize.Name)
                    {
                        retList.Add(new PacketSizeProperty(Convert.ToUInt16(line.Value)));
                    }
                    else if (line.Name == this.baseControl.AutoWhiteset.Name)
                    {
                        retList.Add(new AutoWhitesetProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.ColorBalanceRGB.Name)
                    {
                        retList.Add(new ColorBalanceProperty((KRgb)line.Value));
                    }
                    else if (line.Name == this.baseControl.ColorSaturation.Name)
                    {
                        retList.Add(new ColorSaturationProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.LightSource.Name)
                    {
                        retList.Add(new LightSourceProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.GammaIndex.Name)
                    {
                        // Convert.ToSByte allows -128 to 127. For example, 200 throws
                        // OverflowException, while the unsigned branches reject negatives instead.
                        retList.Add(new GammaIndexProperty(Convert.ToSByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.Brightness.Name)
                    {
                        retList.Add(new BrightnessProperty(Convert.ToUInt16(line.Value)));
                    }
                    else if (line.Name == this.baseControl.Contrast.Name)
                    {
                        retList.Add(new ContrastProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.Sharpness.Name)
                    {
                        retList.Add(new SharpnessProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name.Contains(this.baseControl.LineGeneratorShow(0).Name))
                    {
                        // Indexed boolean: the index comes from the line and the value follows the
                        // same True or False rule as the other boolean branches.
                        retList.Add(new LineGeneratorShowProperty(Convert.ToInt32(line.Index), Convert.ToBoolean(line.Value)));
                    }
                    else if (line.Name.Contains(this.baseControl.LineGeneratorPosition(0).Name))
                    {
                        retList.Add(new LineGeneratorPositionProperty(Convert.ToInt32(line.Index), (KPosition)line.Value));
                    }
                    else if (line.Name.Contains(this.baseControl.LineGeneratorStyle(0).Name))
                    {
                        // Indexed like the branches above; the style value is cast from Value, not
                        // converted.
                        retList.Add(new LineGeneratorStyleProperty(Convert.ToInt32(line.Index), (KStyleLG)line.Value));
                    }
                    else if (line.Name == this.baseControl.LineGeneratorSize.Name)
                    {
                        // Not indexed: one size object, matched by exact name.
                        retList.Add(new LineGeneratorSizeProperty((KSizeLG)line.Value));
                    }
                    else if (line.Name == this.baseControl.IOMode.Name)
                    {
                        retList.Add(new IOModeProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.IOPort.Name)
                    {
                        retList.Add(new IOPortProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.ExtSerialBaudrate.Name)
                    {
                        // Converted to a byte, so stored values above 255 throw.
                        retList.Add(new ExtSerialPortBaudrateProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.ExtSerialData.Name)
                    {
                        // Text is taken as is from Value's string form.
                        retList.Add(new ExtSerialDataProperty(line.Value.ToString()));
                    }
                    else if (line.Name == this.baseControl.PatternGenerator.Name)
                    {
                        retList.Add(new PatternGeneratorProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.BITStatus.Name)
                    {
                        retList.Add(new BITStatusProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name.Contains(this.baseControl.TemperatureStatus(0).Name))
                    {
                        // Signed conversion, so values from -128 to 127 are accepted for each
                        // indexed instance.
                        retList.Add(new TemperatureStatusProperty(Convert.ToInt32(line.Index), Convert.ToSByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.SignatureMode.Name)
                    {
                        retList.Add(new SignatureModeProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.SignatureDataDateTime.Name)
                    {
                        // Converted to a boolean here, so the stored value must be True or False
                        // text or another value Convert.ToBoolean accepts.
                        retList.Add(new SignatureDataDateTimeProperty(Convert.ToBoolean(line.Value)));
                    }
                    else if (line.Name == this.baseControl.SignatureDataText.Name)
                    {
                        retList.Add(new SignatureDataTextProperty(line.Value.ToString()));
                    }
                    else if (line.Name == this.baseControl.SignatureDataTimeout.Name)
                    {
                        retList.Add(new SignatureDataTimeoutProperty(Convert.ToUInt32(line.Value)));
                    }
                    else if (line.Name == this.baseControl.SignaturePublicKey.Name)
                    {
                        // Cast directly, so Value must already hold a KPublicKey or a type that
                        // converts to it.
                        retList.Add(new SignaturePublicKeyProperty((KPublicKey)line.Value));
                    }
                    else if (line.Name == this.baseControl.CoolingMode.Name)
                    {
                        retList.Add(new CoolingModeProperty(Convert.ToByte(line.Value)));
                    }
                    else if (line.Name == this.baseControl.SlowScan.Name)
                    {
                        // A line matching none of the branches falls through with no effect, so
                        // entries with unknown names are dropped without a message.
                        retList.Add(new SlowScanProperty(Convert.ToByte(line.Value)));
                    }
                    
                    
                }
            }
            catch (Exception exc)
            {
                // Not rethrown: the caller gets whatever list was built so far, which is empty
                // when the file could not be opened.
                Logger.Write("ProfileFormatter", "Error in Load: " + exc.Message, Logger.TYPE_WARNING);
            }

            return retList;
        }
    }
}
