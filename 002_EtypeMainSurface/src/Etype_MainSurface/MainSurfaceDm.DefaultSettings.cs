/*
 * Writes the program's default settings files when they are missing and then removes two lock
 * files left in the user settings folder. The settings folder sits under the root of the drive
 * that holds the system directory. Three XML documents are built with LINQ to XML: a full keyboard
 * list with percussion, keys, stringed, wind, brass and voice folders, and two keys-only lists for
 * buses and for channels. Each document is saved only when its file does not yet exist, so
 * existing files are never overwritten and edits to them survive. Any exception is logged and
 * swallowed, so the caller never sees a failure.
 */
using System.ComponentModel;


namespace Etype_MainSurface
{

	/// <summary>
	/// Device Manager for set of devices
	/// </summary>
	public partial class MainSurfaceDm : Galritra.SurfaceDevice, INotifyPropertyChanged
	{
		/// <summary>
		/// Create Default settings if they don't exist
		/// </summary>
		static void CreateDefaultSettings()
		{
			// Everything runs inside one try, so the first failure skips every later step. If the
			// folder cannot be created, no XML is saved and neither lock file is removed; if the
			// full list fails to save, the bus and channel files are not written either. Several
			// element names come from Properties.Resources values such as Keys,
			// StringedInstruments, Wind, Brass and Voice, and LINQ to XML checks element names
			// when they are built. A resource value that is not a valid XML name, for example one
			// containing a space, makes construction throw, and control goes straight to the catch
			// block.
			try
			{
				// Get Logical driver name
				var drive = new System.IO.DirectoryInfo(System.Environment.SystemDirectory);
				//
				// Create settings folder
				if (!System.IO.Directory.Exists(System.IO.Path.Combine(drive.Root.ToString(), LorroFen.EcoProp.DefaultSettingsDir)))
				{
					// The root comes from DirectoryInfo.Root of
					// System.Environment.SystemDirectory. When the system directory is
					// C:\Windows\System32, the root is C:\ and the folder becomes C:\ joined with
					// LorroFen.EcoProp.DefaultSettingsDir. The Exists check only skips a call that
					// is not needed, because CreateDirectory also creates any missing parent
					// folders. Every later save depends on this folder existing.
					System.IO.Directory.CreateDirectory(System.IO.Path.Combine(drive.Root.ToString(), LorroFen.EcoProp.DefaultSettingsDir));
				}
				//
				// Create default Note Entries for keyboard
				var xmlNOTE = new System.Xml.Linq.XElement(STR_Key,
					new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Percussion),
					new System.Xml.Linq.XAttribute(STR_Type, STR_Folder),
						new System.Xml.Linq.XElement(STR_Percussion,
							new System.Xml.Linq.XAttribute(STR_Name, STR_Drums),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Kick),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Snare),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Crash),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Ride),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.HiHat),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.RackTom1),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.RackTom2),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.FloorTom),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Bongos),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.SteelDrum),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Timpani),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Tamborine),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.OverLeft),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(STR_Percussion,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.OverRight),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)));
				//
				var xmlPN = new System.Xml.Linq.XElement(STR_Key,
					new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Keys),
					new System.Xml.Linq.XAttribute(STR_Type, STR_Folder),
						new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Keys),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Piano),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Organ),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Clav),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Xylophone),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Harpsichord),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Synth),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)));
				//
				var xmlSG = new System.Xml.Linq.XElement(STR_Key,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.StringedInstruments),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Folder),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.StringedInstruments),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Guitar),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.LeadGuit),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.RythGuit),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.BassGuit),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Banjo),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Ukulele),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Lute),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Mandolin),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Sitar),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Harp),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Bass),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Cello),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Viola),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.StringedInstruments,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Violin),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)));
				//
				var xmlW = new System.Xml.Linq.XElement(STR_Key,
					new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Wind),
					new System.Xml.Linq.XAttribute(STR_Type, STR_Folder),
						new System.Xml.Linq.XElement(Properties.Resources.Wind,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Wind),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Wind,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Piccolo),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Wind,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Flute),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Wind,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Oboe),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Wind,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Clarinet),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Wind,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Saxophone),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Wind,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Bassoon),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Wind,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Bagpipes),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Wind,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Harmonica),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Wind,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Recorder),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)));
				//
				var xmlB = new System.Xml.Linq.XElement(STR_Key,
					new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Brass),
					new System.Xml.Linq.XAttribute(STR_Type, STR_Folder),
						new System.Xml.Linq.XElement(Properties.Resources.Brass,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Brass),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Brass,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Trombone),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Brass,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Trumpet),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Brass,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Horn),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Brass,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Tuba),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Brass,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Cornet),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Brass,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Bugle),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Brass,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Vuvuzela),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)));
				//
				var xmlV = new System.Xml.Linq.XElement(STR_Key,
					new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Voice),
					new System.Xml.Linq.XAttribute(STR_Type, STR_Folder),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Voice),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Vox1),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Vox2),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Vox3),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Vox4),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.BackVox),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Choir),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Soprano),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.MezzoSop),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Contralto),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.CounterT),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Tenor),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Baritone),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Bass),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Conductor),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Compere),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
						new System.Xml.Linq.XElement(Properties.Resources.Voice,
							new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Audience),
								new System.Xml.Linq.XAttribute(STR_Type, STR_Text)));
				//
				// Note Entry
				System.Xml.Linq.XDocument noteXDoc = new System.Xml.Linq.XDocument(
					new System.Xml.Linq.XElement(STR_KeyEntry,
						new System.Xml.Linq.XAttribute(STR_Name, STR_KeyboardSource),
						new System.Xml.Linq.XElement(STR_KeyNameList,
							xmlNOTE,
							xmlPN,
							xmlSG,
							xmlW,
							xmlB,
							xmlV,
							new System.Xml.Linq.XElement(STR_Key,
							new System.Xml.Linq.XAttribute(STR_Name, STR_Sample),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)))));
				//
				// Save if not already there
				if (!System.IO.File.Exists(System.IO.Path.Combine(drive.Root.ToString(), LorroFen.EcoProp.DefaultSettingsDir, STR_KeyBoardEntryxml)))
				{
						// Saves the full list, which has a STR_KeyEntry root named
						// STR_KeyboardSource holding one STR_KeyNameList. That list contains six
						// STR_Key folders of type STR_Folder in a fixed order: percussion, keys,
						// stringed, wind, brass, voice. A last STR_Key named STR_Sample of type
						// STR_Text follows them. Percussion children use the constant
						// STR_Percussion as their element name and start with STR_Drums. In every
						// other folder the children use the folder's resource string as their
						// element name, and the first child repeats the folder's name.
						// Properties.Resources.Bass appears under both stringed and voice, so
						// names are not unique across folders. The whole document is built even
						// when this file already exists, and only the save is skipped.
						noteXDoc.Save(System.IO.Path.Combine(drive.Root.ToString(), LorroFen.EcoProp.DefaultSettingsDir, STR_KeyBoardEntryxml));
				}
				//
				// Create default Note Entries for keyboard for Bus
				var xmlPN1 = new System.Xml.Linq.XElement(STR_Key,
					new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Keys),
					new System.Xml.Linq.XAttribute(STR_Type, STR_Folder),
						new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Keys),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Piano),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Organ),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Clav),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Xylophone),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Harpsichord),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Synth),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)));
				//
				System.Xml.Linq.XDocument noteXDoc1 = new System.Xml.Linq.XDocument(
					new System.Xml.Linq.XElement(STR_KeyEntry,
						new System.Xml.Linq.XAttribute(STR_Name, STR_KeyboardSource),
						new System.Xml.Linq.XElement(STR_KeyNameList,
							xmlPN1,
							new System.Xml.Linq.XElement(STR_Key,
							new System.Xml.Linq.XAttribute(STR_Name, STR_Sample),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)))));
				//
				var strBuseskbxmlPath = System.IO.Path.Combine(drive.Root.ToString(), LorroFen.EcoProp.DefaultSettingsDir, STR_BusesKeyBoardEntryxml);
				// Save if not already there
				if (!System.IO.File.Exists(System.IO.Path.Combine(drive.Root.ToString(), LorroFen.EcoProp.DefaultSettingsDir, STR_BusesKeyBoardEntryxml)))
				{
					// The bus file has the same root, name attribute and STR_KeyNameList as the
					// full list. It holds only the keys folder, built again here as xmlPN1 with
					// the same seven entries, followed by the STR_Sample entry. The path is stored
					// in strBuseskbxmlPath, while the Exists check above combines the same three
					// parts again, so both refer to the same file. An existing bus file is left
					// untouched even if its content differs from these defaults.
					noteXDoc1.Save(strBuseskbxmlPath);
				}
				//
				// Create default Note Entries for keyboard for Channels
				var xmlPN2 = new System.Xml.Linq.XElement(STR_Key,
					new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Keys),
					new System.Xml.Linq.XAttribute(STR_Type, STR_Folder),
						new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Keys),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Piano),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Organ),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Clav),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Xylophone),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Harpsichord),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)),
					new System.Xml.Linq.XElement(Properties.Resources.Keys,
						new System.Xml.Linq.XAttribute(STR_Name, Properties.Resources.Synth),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)));
				//
				System.Xml.Linq.XDocument noteXDoc2 = new System.Xml.Linq.XDocument(
					new System.Xml.Linq.XElement(STR_KeyEntry,
						new System.Xml.Linq.XAttribute(STR_Name, STR_KeyboardSource),
						new System.Xml.Linq.XElement(STR_KeyNameList,
							xmlPN2,
							new System.Xml.Linq.XElement(STR_Key,
							new System.Xml.Linq.XAttribute(STR_Name, STR_Sample),
							new System.Xml.Linq.XAttribute(STR_Type, STR_Text)))));
				//
				var strChanneslkbxmlPath = System.IO.Path.Combine(drive.Root.ToString(), LorroFen.EcoProp.DefaultSettingsDir, STR_ChannelsKeyBoardEntryxml);
				// Save if not already there
				if (!System.IO.File.Exists(System.IO.Path.Combine(drive.Root.ToString(), LorroFen.EcoProp.DefaultSettingsDir, STR_ChannelsKeyBoardEntryxml)))
				{
					// Channels get a document with the same layout as the bus file: the keys
					// folder, built again as xmlPN2, and the STR_Sample entry. The default content
					// of the two files is therefore the same, and only the file name differs,
					// STR_ChannelsKeyBoardEntryxml here and STR_BusesKeyBoardEntryxml for buses. A
					// change to the default keys list has to be made in all three keys folders,
					// xmlPN, xmlPN1 and xmlPN2, to keep the files matching. As with the other
					// files, saving happens only when the file is missing.
					noteXDoc2.Save(strChanneslkbxmlPath);
				}
				//
				// Remove lock files
				var chlockfile = LorroFen.UserSettingsFolder.UserSettingsPath + "\\CHANNEL.LOCK";
				// The lock paths are made by joining LorroFen.UserSettingsFolder.UserSettingsPath,
				// a backslash and a fixed file name. That is a different folder from the
				// drive-root settings folder used above. Lock removal is the last step of the try
				// block, so it runs only when every earlier build and save has succeeded.
				if (System.IO.File.Exists(chlockfile))
				{
					// Deleting a file that another process holds open throws an IOException.
					// Control then goes to the catch block, and the bus lock below is not deleted
					// on that run. When CHANNEL.LOCK is not present, nothing happens here and the
					// code moves on to the bus lock.
					System.IO.File.Delete(chlockfile);
				}
				// The bus lock path is built the same way as the channel lock path, only with
				// BUS.LOCK as the file name. It is checked and deleted only after the channel lock
				// step has finished without an exception.
				var buslockfile = LorroFen.UserSettingsFolder.UserSettingsPath + "\\BUS.LOCK";
				// When BUS.LOCK does not exist, the method ends without further work. Because the
				// Exists check and the Delete are two separate calls, the file can change between
				// them, and any exception from Delete still lands in the catch block below.
				if (System.IO.File.Exists(buslockfile))
				{
					// This is the last action in the method. When it completes, all three default
					// XML files exist, either saved now or left from earlier, and neither lock
					// file is present in the user settings folder.
					System.IO.File.Delete(buslockfile);
				}
			}
			//
			catch (System.Exception ex)
			{
				// The message is "Exception " followed by ex formatted with string.Format, which
				// includes the exception type, message and stack trace. The entry is written under
				// LorroFen.EcoProp.ProcessName as its category, with priority 0, event id 0 and
				// Critical severity. The method then returns normally, so the caller cannot tell
				// success from failure. Whatever was saved or deleted before the exception stays
				// on disk, so the next run only writes the files that are still missing.
				Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex), LorroFen.EcoProp.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
				// Galritra.Objects.BaseObject.dumpStack is called after the log entry has been
				// written. It runs only when an exception was caught.
				Galritra.Objects.BaseObject.dumpStack();
			}
		}
	}
}
