namespace Etype_CentreSurface.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Etype_CentreSurface.Properties.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Accordion {
            get {
                return ResourceManager.GetString("Accordion", resourceCulture);
            }
        }
        
        public static string Audience {
            get {
                return ResourceManager.GetString("Audience", resourceCulture);
            }
        }
        
        public static string BackVox {
            get {
                return ResourceManager.GetString("BackVox", resourceCulture);
            }
        }
        
        public static string Bagpipes {
            get {
                return ResourceManager.GetString("Bagpipes", resourceCulture);
            }
        }
        
        public static string Banjo {
            get {
                return ResourceManager.GetString("Banjo", resourceCulture);
            }
        }
        
        public static string Baritone {
            get {
                return ResourceManager.GetString("Baritone", resourceCulture);
            }
        }
        
        public static string Bass {
            get {
                return ResourceManager.GetString("Bass", resourceCulture);
            }
        }
        
        public static string BassGuitar {
            get {
                return ResourceManager.GetString("BassGuitar", resourceCulture);
            }
        }
        
        public static string Bassoon {
            get {
                return ResourceManager.GetString("Bassoon", resourceCulture);
            }
        }
        
        public static string Bongos {
            get {
                return ResourceManager.GetString("Bongos", resourceCulture);
            }
        }
        
        public static string Boys {
            get {
                return ResourceManager.GetString("Boys", resourceCulture);
            }
        }
        
        public static string Brass {
            get {
                return ResourceManager.GetString("Brass", resourceCulture);
            }
        }
        
        public static string Bugle {
            get {
                return ResourceManager.GetString("Bugle", resourceCulture);
            }
        }
        
        public static string Bus_Error_MissingName {
            get {
                return ResourceManager.GetString("Bus_Error_MissingName", resourceCulture);
            }
        }
        
        public static string Bus_Error_NameExceedCharLength {
            get {
                return ResourceManager.GetString("Bus_Error_NameExceedCharLength", resourceCulture);
            }
        }
        
        public static string Bus_NameCharAllowed {
            get {
                return ResourceManager.GetString("Bus_NameCharAllowed", resourceCulture);
            }
        }
        
        public static string Castanets {
            get {
                return ResourceManager.GetString("Castanets", resourceCulture);
            }
        }
        
        public static string Cello {
            get {
                return ResourceManager.GetString("Cello", resourceCulture);
            }
        }
        
        public static string Channel_Error_MissingName {
            get {
                return ResourceManager.GetString("Channel_Error_MissingName", resourceCulture);
            }
        }
        
        public static string Channel_Error_NameEceedCharLength {
            get {
                return ResourceManager.GetString("Channel_Error_NameEceedCharLength", resourceCulture);
            }
        }
        
        public static string Channel_NameCharAllowed {
            get {
                return ResourceManager.GetString("Channel_NameCharAllowed", resourceCulture);
            }
        }
        
        public static string Chimes {
            get {
                return ResourceManager.GetString("Chimes", resourceCulture);
            }
        }
        
        public static string Choir {
            get {
                return ResourceManager.GetString("Choir", resourceCulture);
            }
        }
        
        public static string Clarinet {
            get {
                return ResourceManager.GetString("Clarinet", resourceCulture);
            }
        }
        
        public static string Clavichord {
            get {
                return ResourceManager.GetString("Clavichord", resourceCulture);
            }
        }
        
        public static string Clavinet {
            get {
                return ResourceManager.GetString("Clavinet", resourceCulture);
            }
        }
        
        public static string Compere {
            get {
                return ResourceManager.GetString("Compere", resourceCulture);
            }
        }
        
        public static string Conductor {
            get {
                return ResourceManager.GetString("Conductor", resourceCulture);
            }
        }
        
        public static string CONFIG {
            get {
                return ResourceManager.GetString("CONFIG", resourceCulture);
            }
        }
        
        public static string Contralto {
            get {
                return ResourceManager.GetString("Contralto", resourceCulture);
            }
        }
        
        public static string Cornet {
            get {
                return ResourceManager.GetString("Cornet", resourceCulture);
            }
        }
        
        public static string CounterT {
            get {
                return ResourceManager.GetString("CounterT", resourceCulture);
            }
        }
        
        public static string Crash {
            get {
                return ResourceManager.GetString("Crash", resourceCulture);
            }
        }
        
        public static string Delay {
            get {
                return ResourceManager.GetString("Delay", resourceCulture);
            }
        }
        
        public static string DelayGroupsSetup {
            get {
                return ResourceManager.GetString("DelayGroupsSetup", resourceCulture);
            }
        }
        
        public static string Drums {
            get {
                return ResourceManager.GetString("Drums", resourceCulture);
            }
        }
        
        public static string FloorTom {
            get {
                return ResourceManager.GetString("FloorTom", resourceCulture);
            }
        }
        
        public static string Flute {
            get {
                return ResourceManager.GetString("Flute", resourceCulture);
            }
        }
        
        public static string Foldback {
            get {
                return ResourceManager.GetString("Foldback", resourceCulture);
            }
        }
        
        public static string FolderAlreadyExists {
            get {
                return ResourceManager.GetString("FolderAlreadyExists", resourceCulture);
            }
        }
        
        public static string Fx {
            get {
                return ResourceManager.GetString("Fx", resourceCulture);
            }
        }
        
        public static string FxBus {
            get {
                return ResourceManager.GetString("FxBus", resourceCulture);
            }
        }
        
        public static string Girls {
            get {
                return ResourceManager.GetString("Girls", resourceCulture);
            }
        }
        
        public static string Guitar {
            get {
                return ResourceManager.GetString("Guitar", resourceCulture);
            }
        }
        
        public static string Harmonica {
            get {
                return ResourceManager.GetString("Harmonica", resourceCulture);
            }
        }
        
        public static string Harmony {
            get {
                return ResourceManager.GetString("Harmony", resourceCulture);
            }
        }
        
        public static string Harp {
            get {
                return ResourceManager.GetString("Harp", resourceCulture);
            }
        }
        
        public static string Harpsichord {
            get {
                return ResourceManager.GetString("Harpsichord", resourceCulture);
            }
        }
        
        public static string HiHat {
            get {
                return ResourceManager.GetString("HiHat", resourceCulture);
            }
        }
        
        public static string Horn {
            get {
                return ResourceManager.GetString("Horn", resourceCulture);
            }
        }
        
        public static string HurdyGurdy {
            get {
                return ResourceManager.GetString("HurdyGurdy", resourceCulture);
            }
        }
        
        public static string InvalidCharacterInName {
            get {
                return ResourceManager.GetString("InvalidCharacterInName", resourceCulture);
            }
        }
        
        public static string ItemAlreadyExists {
            get {
                return ResourceManager.GetString("ItemAlreadyExists", resourceCulture);
            }
        }
        
        public static string KeyBoard_BusSettings_Title {
            get {
                return ResourceManager.GetString("KeyBoard_BusSettings_Title", resourceCulture);
            }
        }
        
        public static string KeyBoard_ChannelSettings_Title {
            get {
                return ResourceManager.GetString("KeyBoard_ChannelSettings_Title", resourceCulture);
            }
        }
        
        public static string KeyBoard_NewProject_Title {
            get {
                return ResourceManager.GetString("KeyBoard_NewProject_Title", resourceCulture);
            }
        }
        
        public static string KeyBoard_NewShow_Title {
            get {
                return ResourceManager.GetString("KeyBoard_NewShow_Title", resourceCulture);
            }
        }
        
        public static string Keys {
            get {
                return ResourceManager.GetString("Keys", resourceCulture);
            }
        }
        
        public static string Kick {
            get {
                return ResourceManager.GetString("Kick", resourceCulture);
            }
        }
        
        public static string LeadGuitar {
            get {
                return ResourceManager.GetString("LeadGuitar", resourceCulture);
            }
        }
        
        public static string Leads {
            get {
                return ResourceManager.GetString("Leads", resourceCulture);
            }
        }
        
        public static string Lute {
            get {
                return ResourceManager.GetString("Lute", resourceCulture);
            }
        }
        
        public static string Mandolin {
            get {
                return ResourceManager.GetString("Mandolin", resourceCulture);
            }
        }
        
        public static string Maracas {
            get {
                return ResourceManager.GetString("Maracas", resourceCulture);
            }
        }
        
        public static string MezzoSop {
            get {
                return ResourceManager.GetString("MezzoSop", resourceCulture);
            }
        }
        
        public static string Modulation {
            get {
                return ResourceManager.GetString("Modulation", resourceCulture);
            }
        }
        
        public static string Monitor {
            get {
                return ResourceManager.GetString("Monitor", resourceCulture);
            }
        }
        
        public static string MultiTrack {
            get {
                return ResourceManager.GetString("MultiTrack", resourceCulture);
            }
        }
        
        public static string MuteGroupsSetup {
            get {
                return ResourceManager.GetString("MuteGroupsSetup", resourceCulture);
            }
        }
        
        public static string Oboe {
            get {
                return ResourceManager.GetString("Oboe", resourceCulture);
            }
        }
        
        public static string Organ {
            get {
                return ResourceManager.GetString("Organ", resourceCulture);
            }
        }
        
        public static string Overhead {
            get {
                return ResourceManager.GetString("Overhead", resourceCulture);
            }
        }
        
        public static string OverLeft {
            get {
                return ResourceManager.GetString("OverLeft", resourceCulture);
            }
        }
        
        public static string OverRight {
            get {
                return ResourceManager.GetString("OverRight", resourceCulture);
            }
        }
        
        public static string Percussion {
            get {
                return ResourceManager.GetString("Percussion", resourceCulture);
            }
        }
        
        public static string Piano {
            get {
                return ResourceManager.GetString("Piano", resourceCulture);
            }
        }
        
        public static string Piccolo {
            get {
                return ResourceManager.GetString("Piccolo", resourceCulture);
            }
        }
        
        public static string PROJECT {
            get {
                return ResourceManager.GetString("PROJECT", resourceCulture);
            }
        }
        
        public static string ProjectName_Error_MissingName {
            get {
                return ResourceManager.GetString("ProjectName_Error_MissingName", resourceCulture);
            }
        }
        
        public static string ProjectName_Error_NameEceedCharLength {
            get {
                return ResourceManager.GetString("ProjectName_Error_NameEceedCharLength", resourceCulture);
            }
        }
        
        public static string ProjectName_NameCharAllowed {
            get {
                return ResourceManager.GetString("ProjectName_NameCharAllowed", resourceCulture);
            }
        }
        
        public static string RackTom1 {
            get {
                return ResourceManager.GetString("RackTom1", resourceCulture);
            }
        }
        
        public static string RackTom2 {
            get {
                return ResourceManager.GetString("RackTom2", resourceCulture);
            }
        }
        
        public static string Recorder {
            get {
                return ResourceManager.GetString("Recorder", resourceCulture);
            }
        }
        
        public static string RECOVERY {
            get {
                return ResourceManager.GetString("RECOVERY", resourceCulture);
            }
        }
        
        public static string Reverberation {
            get {
                return ResourceManager.GetString("Reverberation", resourceCulture);
            }
        }
        
        public static string RhythmGuitar {
            get {
                return ResourceManager.GetString("RhythmGuitar", resourceCulture);
            }
        }
        
        public static string Ride {
            get {
                return ResourceManager.GetString("Ride", resourceCulture);
            }
        }
        
        public static string Saxophone {
            get {
                return ResourceManager.GetString("Saxophone", resourceCulture);
            }
        }
        
        public static string SETTINGS {
            get {
                return ResourceManager.GetString("SETTINGS", resourceCulture);
            }
        }
        
        public static string SHOW {
            get {
                return ResourceManager.GetString("SHOW", resourceCulture);
            }
        }
        
        public static string ShowName_Error_MissingName {
            get {
                return ResourceManager.GetString("ShowName_Error_MissingName", resourceCulture);
            }
        }
        
        public static string ShowName_Error_NameEceedCharLength {
            get {
                return ResourceManager.GetString("ShowName_Error_NameEceedCharLength", resourceCulture);
            }
        }
        
        public static string ShowName_NameCharAllowed {
            get {
                return ResourceManager.GetString("ShowName_NameCharAllowed", resourceCulture);
            }
        }
        
        public static string Sitar {
            get {
                return ResourceManager.GetString("Sitar", resourceCulture);
            }
        }
        
        public static string Snare {
            get {
                return ResourceManager.GetString("Snare", resourceCulture);
            }
        }
        
        public static string Soprano {
            get {
                return ResourceManager.GetString("Soprano", resourceCulture);
            }
        }
        
        public static string SteelDrum {
            get {
                return ResourceManager.GetString("SteelDrum", resourceCulture);
            }
        }
        
        public static string StringedInstruments {
            get {
                return ResourceManager.GetString("StringedInstruments", resourceCulture);
            }
        }
        
        public static string Synthesizer {
            get {
                return ResourceManager.GetString("Synthesizer", resourceCulture);
            }
        }
        
        public static string Tamborine {
            get {
                return ResourceManager.GetString("Tamborine", resourceCulture);
            }
        }
        
        public static string Tenor {
            get {
                return ResourceManager.GetString("Tenor", resourceCulture);
            }
        }
        
        public static string Timpani {
            get {
                return ResourceManager.GetString("Timpani", resourceCulture);
            }
        }
        
        public static string Triangle {
            get {
                return ResourceManager.GetString("Triangle", resourceCulture);
            }
        }
        
        public static string Trombone {
            get {
                return ResourceManager.GetString("Trombone", resourceCulture);
            }
        }
        
        public static string Trumpet {
            get {
                return ResourceManager.GetString("Trumpet", resourceCulture);
            }
        }
        
        public static string Tuba {
            get {
                return ResourceManager.GetString("Tuba", resourceCulture);
            }
        }
        
        public static string Ukulele {
            get {
                return ResourceManager.GetString("Ukulele", resourceCulture);
            }
        }
        
        public static string Viola {
            get {
                return ResourceManager.GetString("Viola", resourceCulture);
            }
        }
        
        public static string Violin {
            get {
                return ResourceManager.GetString("Violin", resourceCulture);
            }
        }
        
        public static string Voice {
            get {
                return ResourceManager.GetString("Voice", resourceCulture);
            }
        }
        
        public static string Vox1 {
            get {
                return ResourceManager.GetString("Vox1", resourceCulture);
            }
        }
        
        public static string Vox2 {
            get {
                return ResourceManager.GetString("Vox2", resourceCulture);
            }
        }
        
        public static string Vox3 {
            get {
                return ResourceManager.GetString("Vox3", resourceCulture);
            }
        }
        
        public static string Vox4 {
            get {
                return ResourceManager.GetString("Vox4", resourceCulture);
            }
        }
        
        public static string Vuvuzela {
            get {
                return ResourceManager.GetString("Vuvuzela", resourceCulture);
            }
        }
        
        public static string Wind {
            get {
                return ResourceManager.GetString("Wind", resourceCulture);
            }
        }
        
        public static string Xylophone {
            get {
                return ResourceManager.GetString("Xylophone", resourceCulture);
            }
        }
    }
}
