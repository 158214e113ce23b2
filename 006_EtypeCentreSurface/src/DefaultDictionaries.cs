/*
 * Writes two default XML name lists, one for channels and one for buses, into a settings folder at
 * the root of the drive that holds the Windows system directory. The folder is created first if it
 * is missing. The channels file gets seven category folders and a final plain "Sample" entry. The
 * buses file gets two folders, five plain entries from the resource strings and the same "Sample"
 * entry. Both files share one layout: a KeyEntry root, a KeyNameList, and Key items whose Type
 * attribute is "Folder" or "Text". Any exception ends the run and is logged as a critical event
 * instead of reaching the caller.
 */
using LorroFen;
using SharedResources;
using System;
using System.Xml.Linq;
using System.IO;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Reflection;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Class for default settings.
    /// </summary>
    class DefaultDictionaries
    {
        #region Constants
        /// <summary>
        /// Used as the element name of every child in the percussion folder. Those element names
        /// stay fixed text, while the folder's own Name attribute and the children's Name values
        /// come from the resource strings.
        /// </summary>
        private const string STR_Percussion = "Percussion";

        /// <summary>
        /// Attribute that carries the label of every Key folder, every child entry and the KeyEntry
        /// root. Readers of these files look entries up by this attribute rather than by element
        /// name.
        /// </summary>
        private const string STR_Name = "Name";

        /// <summary>
        /// Element name of each item directly under KeyNameList. Children inside a folder are
        /// instead named after their category, for example a Drums or Percussion element.
        /// </summary>
        private const string STR_Key = "Key";

        /// <summary>
        /// Serves as the channels Drums folder's Name, as the element name of its children and as
        /// the Name of its first child. Unlike the other folders, none of these comes from the
        /// resource strings. The buses file's plain Drums entry uses the resource string instead.
        /// </summary>
        private const string STR_Drums = "Drums";

        /// <summary>
        /// File name of the buses list. It is combined with the drive root and the settings folder
        /// name just before saving.
        /// </summary>
        private const string STR_BusesKeyBoardEntryxml = "BusesKeyBoardEntry.xml";

        /// <summary>
        /// File name of the channels list. The same text is also written as the Name attribute of
        /// that file's KeyEntry root.
        /// </summary>
        private const string STR_ChannelsKeyBoardEntryxml = "ChannelsKeyBoardEntry.xml";

        /// <summary>
        /// Type value for a leaf entry that carries only a Name and has no children.
        /// </summary>
        private const string STR_Text = "Text";

        /// <summary>
        /// Attribute name that marks each Key or child entry as either "Folder" or "Text".
        /// </summary>
        private const string STR_Type = "Type";

        /// <summary>
        /// Type value for a top-level Key that groups child entries.
        /// </summary>
        private const string STR_Folder = "Folder";

        /// <summary>
        /// Root element name used by both generated documents.
        /// </summary>
        private const string STR_KeyEntry = "KeyEntry";

        /// <summary>
        /// Wrapper element that directly holds every top-level Key, both folders and plain entries,
        /// in each document.
        /// </summary>
        private const string STR_KeyNameList = "KeyNameList";

        /// <summary>
        /// Name attribute of the buses document's root. It differs from that file's actual name,
        /// whereas the channels root is named after its own file.
        /// </summary>
        private const string STR_KeyboardSource = "KeyboardSource";

        /// <summary>
        /// Label of the plain Text entry added as the last item of both lists.
        /// </summary>
        private const string STR_Sample = "Sample";

        /// <summary>
        /// Log message template. {0} receives the method name, here "CreateDefaultSettings". {1}
        /// receives exception.ToString(), so the log holds the exception type, message and stack
        /// trace, not just the message.
        /// </summary>
        private const string STR_ExceptionMsg1 = "Unexpected exception in method: '{0}', message: '{1}'.";
        #endregion

        /// <summary>
        /// Create default settings
        /// </summary>
        public static void CreateDefaultSettings()
        {
            // The steps run in a fixed order: make sure the folder exists, build and save the
            // channels file, then build and save the buses file. Saving needs the folder to exist
            // already, so the directory step must come first. The folder sits under the drive
            // root; for example, a system directory of C:\Windows\system32 gives C:\ plus
            // EcoProp.DefaultSettingsDir. XDocument.Save overwrites an existing file, so each call
            // replaces both lists with these defaults. Category element names come from the
            // resource strings and must be valid XML names. Otherwise XElement construction throws
            // and the catch block takes over.
            try
            {
                ///Get root folder of system folder
                DirectoryInfo directoryDetails = new DirectoryInfo(Environment.SystemDirectory);
                /// Check if directory "DefaultSettings" is created or not
                if (!Directory.Exists(Path.Combine(directoryDetails.Root.ToString(), EcoProp.DefaultSettingsDir)))
                {
                    ///If directory "DefaultSettings" not found create a new directory
                    Directory.CreateDirectory(Path.Combine(directoryDetails.Root.ToString(), EcoProp.DefaultSettingsDir));
                }

                /// Create Default channels key board entry xml
                XElement keyBoardAmpsElement = new XElement(STR_Key,
                    new XAttribute(STR_Name, STR_Drums),
                    new XAttribute(STR_Type, STR_Folder),
                    new XElement(STR_Drums,
                        new XAttribute(STR_Name, STR_Drums),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(STR_Drums,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Kick),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(STR_Drums,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Snare),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(STR_Drums,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Crash),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(STR_Drums,
                       new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Ride),
                       new XAttribute(STR_Type, STR_Text)),
                    new XElement(STR_Drums,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.HiHat),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(STR_Drums,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.RackTom1),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(STR_Drums,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.RackTom2),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(STR_Drums,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.OverLeft),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(STR_Drums,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.OverRight),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(STR_Drums,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.FloorTom),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(STR_Drums,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Bongos),
                        new XAttribute(STR_Type, STR_Text)),
                      new XElement(STR_Drums,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.SteelDrum),
                        new XAttribute(STR_Type, STR_Text))
                    );

                // Percussion folder with seven children. The first child repeats the folder label,
                // followed by six instruments. Element names use the fixed Percussion text while
                // every Name value comes from the resources. The variable name does not describe
                // this content.
                XElement keyBoardPhaseElement = new XElement(STR_Key,
                    new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Percussion),
                    new XAttribute(STR_Type, STR_Folder),
                    new XElement(STR_Percussion,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Percussion),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(STR_Percussion,
                       new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Chimes),
                       new XAttribute(STR_Type, STR_Text)),
                    new XElement(STR_Percussion,
                         new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Timpani),
                         new XAttribute(STR_Type, STR_Text)),
                     new XElement(STR_Percussion,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Tamborine),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(STR_Percussion,
                       new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Triangle),
                       new XAttribute(STR_Type, STR_Text)),
                    new XElement(STR_Percussion,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Maracas),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(STR_Percussion,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Xylophone),
                        new XAttribute(STR_Type, STR_Text))

                    );

                // Keys folder with seven children. The first child repeats the folder label,
                // followed by piano, organ, clavinet, clavichord, harpsichord and synthesizer.
                // Here the resource string Keys is used both as each child's element name and as
                // the folder label, so that string must be a legal XML element name.
                XElement keyBoardPhaseInverterElement = new XElement(STR_Key,
                    new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Keys),
                    new XAttribute(STR_Type, STR_Folder),
                    new XElement(Etype_CentreSurface.Properties.Strings.Keys,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Keys),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Keys,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Piano),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Keys,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Organ),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Keys,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Clavinet),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Keys,
                       new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Clavichord),
                       new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Keys,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Harpsichord),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Keys,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Synthesizer),
                        new XAttribute(STR_Type, STR_Text))

                    );

                // Stringed instruments folder with sixteen children, the first repeating the
                // folder label. The Bass resource string appears here and again in the Voice
                // folder below. The two entries sit under different folders and different element
                // names, so both are kept.
                XElement keyBoardLowCutElement = new XElement(STR_Key,
                    new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.StringedInstruments),
                    new XAttribute(STR_Type, STR_Folder),
                    new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.StringedInstruments),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Guitar),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                         new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.LeadGuitar),
                         new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.RhythmGuitar),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                       new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.BassGuitar),
                       new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Banjo),
                        new XAttribute(STR_Type, STR_Text)),
                      new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Ukulele),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Lute),
                        new XAttribute(STR_Type, STR_Text)),
                       new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Mandolin),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Sitar),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Harp),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Bass),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Cello),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Viola),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Violin),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.StringedInstruments,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.HurdyGurdy),
                        new XAttribute(STR_Type, STR_Text))
                    );

                // Wind folder with twelve children: the repeated folder label followed by eleven
                // instruments. It uses the same folder-then-children shape as the other channel
                // categories, with the Wind resource string as the element name.
                XElement keyBoardPolarityElement = new XElement(STR_Key,
                    new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Wind),
                    new XAttribute(STR_Type, STR_Folder),
                    new XElement(Etype_CentreSurface.Properties.Strings.Wind,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Wind),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Wind,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Piccolo),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Wind,
                         new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Flute),
                         new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Wind,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Oboe),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Wind,
                       new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Clarinet),
                       new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Wind,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Saxophone),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Wind,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Bassoon),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Wind,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Bagpipes),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Wind,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Accordion),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Wind,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Harmonica),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Wind,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Recorder),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Wind,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Vuvuzela),
                        new XAttribute(STR_Type, STR_Text))
                    );

                // Brass folder with seven children: the repeated folder label followed by six
                // instruments. It is added to the channels list after the wind folder.
                XElement keyBoardPolarityInverterElement = new XElement(STR_Key,
                    new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Brass),
                    new XAttribute(STR_Type, STR_Folder),
                    new XElement(Etype_CentreSurface.Properties.Strings.Brass,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Brass),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Brass,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Trombone),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Brass,
                         new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Trumpet),
                         new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Brass,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Horn),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Brass,
                       new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Tuba),
                       new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Brass,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Cornet),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Brass,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Bugle),
                        new XAttribute(STR_Type, STR_Text))
                    );

                // Voice folder with nineteen children, the largest channel category. The first
                // child repeats the folder label, followed by Vox1 to Vox4, voice types and roles.
                // It is the last folder before the closing Sample entry in the channels list.
                XElement keyBoardInstrumentsElement = new XElement(STR_Key,
                    new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Voice),
                    new XAttribute(STR_Type, STR_Folder),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Voice),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Vox1),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Vox2),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Vox3),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                       new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Vox4),
                       new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.BackVox),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Choir),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Soprano),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.MezzoSop),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Contralto),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.CounterT),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Tenor),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                       new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Baritone),
                       new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Bass),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Conductor),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Compere),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Boys),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Girls),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Audience),
                        new XAttribute(STR_Type, STR_Text))
                    );

                // Assembles the channels document. Item order in KeyNameList follows argument
                // order: Drums, Percussion, Keys, stringed, Wind, Brass and Voice folders, then
                // the plain Sample entry. Anything that reads the list by position sees exactly
                // this order.
                XDocument inputKeyBoard = new XDocument(
                    new XElement(STR_KeyEntry,
                        new XAttribute(STR_Name, STR_ChannelsKeyBoardEntryxml),
                        new XElement(STR_KeyNameList, keyBoardAmpsElement, keyBoardPhaseElement, keyBoardPhaseInverterElement, keyBoardLowCutElement,
                                keyBoardPolarityElement, keyBoardPolarityInverterElement, keyBoardInstrumentsElement ,
                                new XElement(STR_Key, new XAttribute(STR_Name, STR_Sample),
                                    new XAttribute(STR_Type, STR_Text)))));

                // Writes the channels file. If this throws, for example because the drive root is
                // not writable, the buses file is not written in this call either.
                inputKeyBoard.Save((Path.Combine(directoryDetails.Root.ToString(), EcoProp.DefaultSettingsDir, STR_ChannelsKeyBoardEntryxml)));

                /// Create Default buses key board entry xml
                XElement keyBoardLowPilotElement = new XElement(STR_Key,
                    new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Voice),
                    new XAttribute(STR_Type, STR_Folder),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Leads),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Harmony),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Boys),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Voice,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Girls),
                        new XAttribute(STR_Type, STR_Text))
                    );

                // Fx folder for the buses list with four children. Like the bus Voice folder above
                // it, its first child is a real item rather than a repeat of the folder label,
                // unlike every channel folder.
                XElement keyBoardReturnMonitorAElement = new XElement(STR_Key,
                    new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Fx),
                    new XAttribute(STR_Type, STR_Folder),
                    new XElement(Etype_CentreSurface.Properties.Strings.Fx,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Reverberation),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Fx,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Modulation),
                        new XAttribute(STR_Type, STR_Text)),
                     new XElement(Etype_CentreSurface.Properties.Strings.Fx,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Delay),
                        new XAttribute(STR_Type, STR_Text)),
                    new XElement(Etype_CentreSurface.Properties.Strings.Fx,
                        new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.FxBus),
                        new XAttribute(STR_Type, STR_Text))
                    );

                // Assembles the buses document. KeyNameList holds the bus Voice and Fx folders,
                // then five plain Text entries taken from the resources, and finally the literal
                // Sample entry.
                XDocument outputsKeyBoard = new XDocument(
                    new XElement(STR_KeyEntry,
                        new XAttribute(STR_Name, STR_KeyboardSource),
                        new XElement(STR_KeyNameList, keyBoardLowPilotElement, keyBoardReturnMonitorAElement,
                           
                              new XElement(STR_Key,
                                new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Drums),
                                                new XAttribute(STR_Type, STR_Text)),
                               new XElement(STR_Key,
                                new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Keys),
                                                new XAttribute(STR_Type, STR_Text)),
                               new XElement(STR_Key,
                                new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Foldback),
                                                new XAttribute(STR_Type, STR_Text)),
                               new XElement(STR_Key,
                                new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.Monitor),
                                                new XAttribute(STR_Type, STR_Text)),
                               new XElement(STR_Key,
                                new XAttribute(STR_Name, Etype_CentreSurface.Properties.Strings.MultiTrack),
                                                new XAttribute(STR_Type, STR_Text)),
                                new XElement(STR_Key,
                                new XAttribute(STR_Name, STR_Sample),
                                    new XAttribute(STR_Type, STR_Text)))));

                // Same location as the channels file. The directory was already ensured at the
                // start of the method, so only the file name differs.
                string filePath = Path.Combine(directoryDetails.Root.ToString(), EcoProp.DefaultSettingsDir, STR_BusesKeyBoardEntryxml);

                // Saved last; if the channels save above succeeded and this one throws, a new
                // channels file stays on disk alongside whatever buses file was there before.
                outputsKeyBoard.Save(filePath);
            }
            catch (Exception exception)
            {
                /// log exception
                Logger.Write(string.Format(STR_ExceptionMsg1, MethodInfo.GetCurrentMethod().Name, exception.ToString()),
                    EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
            }
        }
    }
}
