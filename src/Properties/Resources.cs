/*
 * Gives the rest of the assembly typed, read-only access to the images and strings embedded in its
 * compiled resources. One ResourceManager serves every lookup: it is created on first use and kept
 * in a static field. Each property passes one fixed key and the shared culture override to that
 * manager and returns the result, casting object entries to Bitmap. The Culture property writes
 * the override, so setting it before reading any property changes which localized set every later
 * lookup uses; null means the thread's current UI culture. No property stores what it returns, so
 * each read is a new call into the manager.
 */
namespace Heteroptera.Properties {
    /// <summary>
    /// Every member here is static. The two fields are shared by all properties, so a culture set
    /// through Culture applies to every read from any caller, and nothing is kept per instance.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        /// <summary>
        /// Null until ResourceManager is first read. After that it holds the one manager that all
        /// properties use, and nothing in this class sets it back to null.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Stays null unless Culture is assigned. While it is null, each lookup uses the calling
        /// thread's current UI culture at the moment of that call, not the culture in effect when
        /// the manager was created.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// The body is empty and no member reads instance data, so an instance offers nothing
        /// beyond what the static members already give.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {}
        /// <summary>
        /// Advanced editor browsability keeps this member out of the default IntelliSense lists in
        /// Visual Studio; code can still call it like any other internal member.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built only on the first read. Its base name and assembly are
                // fixed, so every later read reuses the stored manager instead of building a new
                // one.
                if ((resourceMan == null)) {
                    // The base name must match the name under which the compiled resources are
                    // embedded in this assembly. If no matching neutral resources can be found,
                    // lookups throw MissingManifestResourceException instead of returning null.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Heteroptera.Properties.Resources", typeof(Resources).Assembly);
                    // Assigning through a local means the field only ever holds a fully built
                    // manager. Two threads arriving at the same time may each build one; the later
                    // assignment is the one kept, and both were built from the same base name and
                    // assembly.
                    resourceMan = temp;
                }
                // Every property getter below starts here, so the first property read of any kind
                // is what builds the manager.
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns whatever was last assigned, or null if nothing was. Null does not mean
                // the invariant culture here; it means the manager falls back to the current UI
                // culture.
                return resourceCulture;
            }
            set {
                // The value is stored as given, with no check. The change applies to all
                // properties from their next read onward, including reads on other threads,
                // because the field is shared. Assigning null brings back the current-UI-culture
                // behavior.
                resourceCulture = value;
            }
        }
        /// <summary>
        /// Reads the entry keyed "_17", leading underscore included. The key string is matched
        /// exactly, so renaming the entry in the resource file without changing this literal makes
        /// the getter return null.
        /// </summary>
        internal static global::System.Drawing.Bitmap _17 {
            get {
                // Passing resourceCulture leaves the culture choice to the manager. If the chosen
                // culture has no entry for this key, the manager falls back through parent
                // cultures to the neutral resources before returning null.
                object obj = ResourceManager.GetObject("_17", resourceCulture);
                // The cast lets null through, so a missing key reaches the caller as a null
                // Bitmap. An entry of another type stored under this key throws
                // InvalidCastException here instead.
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// String entries go through GetString, which returns null for an absent key and throws
        /// InvalidOperationException if the key holds a non-string object. "_HB_Lable" is matched
        /// exactly as spelled.
        /// </summary>
        internal static string _HB_Lable {
            get {
                // resourceCulture is passed here too, so a culture set through Culture changes
                // this text just as it changes the images.
                return ResourceManager.GetString("_HB_Lable", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up the image keyed "_lock". The entry keyed "lock1" further down is a separate
        /// lookup, and the two keys may hold different bitmaps.
        /// </summary>
        internal static global::System.Drawing.Bitmap _lock {
            get {
                object obj = ResourceManager.GetObject("_lock", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The getter keeps no copy of its own, so each read of "Addition_Interval" goes back to
        /// the manager.
        /// </summary>
        internal static global::System.Drawing.Bitmap Addition_Interval {
            get {
                object obj = ResourceManager.GetObject("Addition_Interval", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "Adjacaency" and the next key, "adjacancy", differ in both spelling and case. Lookups
        /// are case-sensitive unless the manager's IgnoreCase is set, and this class never sets it,
        /// so each property reaches only its own entry.
        /// </summary>
        internal static global::System.Drawing.Bitmap Adjacaency {
            get {
                object obj = ResourceManager.GetObject("Adjacaency", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Lower-case key "adjacancy", a different entry from the one above; the two are not
        /// aliases of each other.
        /// </summary>
        internal static global::System.Drawing.Bitmap adjacancy {
            get {
                object obj = ResourceManager.GetObject("adjacancy", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Agent_Surf". A missing entry gives null rather than an exception, as long as the
        /// resource set itself was found.
        /// </summary>
        internal static global::System.Drawing.Bitmap Agent_Surf {
            get {
                object obj = ResourceManager.GetObject("Agent_Surf", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "agents", all lower case; an entry named "Agents" would not match it.
        /// </summary>
        internal static global::System.Drawing.Bitmap agents {
            get {
                object obj = ResourceManager.GetObject("agents", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "aligncheck"; like every image getter, it returns whatever object is stored there,
        /// cast to Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap aligncheck {
            get {
                object obj = ResourceManager.GetObject("aligncheck", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "Angle", "Angle_k" and "Angle_k24w" are three separate keys that share a prefix. The
        /// manager matches whole keys only, so this getter never returns one of the longer entries.
        /// </summary>
        internal static global::System.Drawing.Bitmap Angle {
            get {
                object obj = ResourceManager.GetObject("Angle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Angle_k"; it is its own entry, not a variant that the manager picks from "Angle".
        /// </summary>
        internal static global::System.Drawing.Bitmap Angle_k {
            get {
                object obj = ResourceManager.GetObject("Angle_k", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Angle_k24w"; the suffix is part of the key text, and nothing here chooses between
        /// this entry and the shorter ones.
        /// </summary>
        internal static global::System.Drawing.Bitmap Angle_k24w {
            get {
                object obj = ResourceManager.GetObject("Angle_k24w", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "anicapature", matched with this exact spelling.
        /// </summary>
        internal static global::System.Drawing.Bitmap anicapature {
            get {
                object obj = ResourceManager.GetObject("anicapature", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Anim_Ease"; a non-image entry under this key would fail at the cast with
        /// InvalidCastException.
        /// </summary>
        internal static global::System.Drawing.Bitmap Anim_Ease {
            get {
                object obj = ResourceManager.GetObject("Anim_Ease", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "AntColony", with its internal capital letters; a case-only difference in the
        /// resource file would make this return null.
        /// </summary>
        internal static global::System.Drawing.Bitmap AntColony {
            get {
                object obj = ResourceManager.GetObject("AntColony", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "AppendPath"; the result is not stored anywhere here, so callers that need it
        /// repeatedly must keep their own reference.
        /// </summary>
        internal static global::System.Drawing.Bitmap AppendPath {
            get {
                object obj = ResourceManager.GetObject("AppendPath", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "Asset_14" and "Asset_30" are independent keys. The digits are plain key text and imply
        /// no order or relation between the entries.
        /// </summary>
        internal static global::System.Drawing.Bitmap Asset_14 {
            get {
                object obj = ResourceManager.GetObject("Asset_14", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Asset_30", looked up on its own without reference to any other "Asset_" key.
        /// </summary>
        internal static global::System.Drawing.Bitmap Asset_30 {
            get {
                object obj = ResourceManager.GetObject("Asset_30", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "Attractor", "AttractorPlus" and, further down, "attractori" are three distinct keys,
        /// each read only by its own property.
        /// </summary>
        internal static global::System.Drawing.Bitmap Attractor {
            get {
                object obj = ResourceManager.GetObject("Attractor", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "AttractorPlus"; it is matched as a whole string, not built from "Attractor".
        /// </summary>
        internal static global::System.Drawing.Bitmap AttractorPlus {
            get {
                object obj = ResourceManager.GetObject("AttractorPlus", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Key "Block_List"; underscores in keys are ordinary characters and must match exactly.
        /// </summary>
        internal static global::System.Drawing.Bitmap Block_List {
            get {
                object obj = ResourceManager.GetObject("Block_List", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "BooleanNet".
        /// </summary>
        internal static global::System.Drawing.Bitmap BooleanNet {
            get {
                object obj = ResourceManager.GetObject("BooleanNet", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "BOUNDARY" in capitals; with case-sensitive lookup, an entry named "Boundary" would
        /// not be found.
        /// </summary>
        internal static global::System.Drawing.Bitmap BOUNDARY {
            get {
                object obj = ResourceManager.GetObject("BOUNDARY", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Box_Adjacency"; it has no link to the "Adjacaency" or "adjacancy" entries above.
        /// </summary>
        internal static global::System.Drawing.Bitmap Box_Adjacency {
            get {
                object obj = ResourceManager.GetObject("Box_Adjacency", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "c__Path_Alocator", with two underscores, and "c_Path_Alocator" further down, with one,
        /// are different keys; the getters cannot be swapped without changing which entry is read.
        /// </summary>
        internal static global::System.Drawing.Bitmap c__Path_Alocator {
            get {
                object obj = ResourceManager.GetObject("c__Path_Alocator", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_Biased_Distribution".
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Biased_Distribution {
            get {
                object obj = ResourceManager.GetObject("c_Biased_Distribution", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_Curve_Planarizer".
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Curve_Planarizer {
            get {
                object obj = ResourceManager.GetObject("c_Curve_Planarizer", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "c_DiceCheat" and "c_DiceClassic" are separate entries that only share a prefix.
        /// </summary>
        internal static global::System.Drawing.Bitmap c_DiceCheat {
            get {
                object obj = ResourceManager.GetObject("c_DiceCheat", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_DiceClassic".
        /// </summary>
        internal static global::System.Drawing.Bitmap c_DiceClassic {
            get {
                object obj = ResourceManager.GetObject("c_DiceClassic", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "C_emitter" with a capital C, unlike most of the "c_" keys around it; the case must
        /// match the stored entry.
        /// </summary>
        internal static global::System.Drawing.Bitmap C_emitter {
            get {
                object obj = ResourceManager.GetObject("C_emitter", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "c_H_Random" and "c_H_RandomGauss" are two separate keys, and the longer one is not
        /// found through the shorter.
        /// </summary>
        internal static global::System.Drawing.Bitmap c_H_Random {
            get {
                object obj = ResourceManager.GetObject("c_H_Random", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_H_RandomGauss".
        /// </summary>
        internal static global::System.Drawing.Bitmap c_H_RandomGauss {
            get {
                object obj = ResourceManager.GetObject("c_H_RandomGauss", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_MC".
        /// </summary>
        internal static global::System.Drawing.Bitmap c_MC {
            get {
                object obj = ResourceManager.GetObject("c_MC", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_min_max".
        /// </summary>
        internal static global::System.Drawing.Bitmap c_min_max {
            get {
                object obj = ResourceManager.GetObject("c_min_max", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_Network"; the "network_" and "toponet" entries further down are unrelated
        /// lookups.
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Network {
            get {
                object obj = ResourceManager.GetObject("c_Network", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_Path_Alocator" with a single underscore after "c".
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Path_Alocator {
            get {
                object obj = ResourceManager.GetObject("c_Path_Alocator", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "c_Point_Emmiter" and "c_Point_Emmiter_copy" each name their own entry; reading one
        /// never yields the other.
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Point_Emmiter {
            get {
                object obj = ResourceManager.GetObject("c_Point_Emmiter", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_Point_Emmiter_copy".
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Point_Emmiter_copy {
            get {
                object obj = ResourceManager.GetObject("c_Point_Emmiter_copy", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "c_Profile_Sweeper" and "c_Profile_Sweeper2" are separate keys; the trailing digit is
        /// part of the key.
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Profile_Sweeper {
            get {
                object obj = ResourceManager.GetObject("c_Profile_Sweeper", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_Profile_Sweeper2".
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Profile_Sweeper2 {
            get {
                object obj = ResourceManager.GetObject("c_Profile_Sweeper2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_Prograph_mapper".
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Prograph_mapper {
            get {
                object obj = ResourceManager.GetObject("c_Prograph_mapper", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_Seed_Gen".
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Seed_Gen {
            get {
                object obj = ResourceManager.GetObject("c_Seed_Gen", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_Symetrical_Interval"; a different entry from "n_Symetrical_Interval" and
        /// "Symetrical_extend_Interval" further down.
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Symetrical_Interval {
            get {
                object obj = ResourceManager.GetObject("c_Symetrical_Interval", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "c_Text_Baker", "c_Text_Explode" and "c_TextStyle" are three independent keys.
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Text_Baker {
            get {
                object obj = ResourceManager.GetObject("c_Text_Baker", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_Text_Explode".
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Text_Explode {
            get {
                object obj = ResourceManager.GetObject("c_Text_Explode", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_TextStyle", with no underscore between Text and Style.
        /// </summary>
        internal static global::System.Drawing.Bitmap c_TextStyle {
            get {
                object obj = ResourceManager.GetObject("c_TextStyle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "capacitor".
        /// </summary>
        internal static global::System.Drawing.Bitmap capacitor {
            get {
                object obj = ResourceManager.GetObject("capacitor", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "capture"; an unrelated entry to "anicapature" above.
        /// </summary>
        internal static global::System.Drawing.Bitmap capture {
            get {
                object obj = ResourceManager.GetObject("capture", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "ccc".
        /// </summary>
        internal static global::System.Drawing.Bitmap ccc {
            get {
                object obj = ResourceManager.GetObject("ccc", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The property is named Cell, but its getter does not look up "Cell".
        /// </summary>
        internal static global::System.Drawing.Bitmap Cell {
            get {
                // Reads the entry stored under the key "Cycle", not one named after the property.
                // The key string, not the property name, is what must exist in the resource file
                // for this getter to return an image.
                object obj = ResourceManager.GetObject("Cycle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "CelloLine", "CelloTopo" and "CelloV" are three separate keys sharing a prefix.
        /// </summary>
        internal static global::System.Drawing.Bitmap CelloLine {
            get {
                object obj = ResourceManager.GetObject("CelloLine", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Key "CelloTopo".
        /// </summary>
        internal static global::System.Drawing.Bitmap CelloTopo {
            get {
                object obj = ResourceManager.GetObject("CelloTopo", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "CelloV".
        /// </summary>
        internal static global::System.Drawing.Bitmap CelloV {
            get {
                object obj = ResourceManager.GetObject("CelloV", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "CellPers".
        /// </summary>
        internal static global::System.Drawing.Bitmap CellPers {
            get {
                object obj = ResourceManager.GetObject("CellPers", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "CellX".
        /// </summary>
        internal static global::System.Drawing.Bitmap CellX {
            get {
                object obj = ResourceManager.GetObject("CellX", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Center".
        /// </summary>
        internal static global::System.Drawing.Bitmap Center {
            get {
                object obj = ResourceManager.GetObject("Center", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "closest_numbers".
        /// </summary>
        internal static global::System.Drawing.Bitmap closest_numbers {
            get {
                object obj = ResourceManager.GetObject("closest_numbers", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// String lookup for the key "d_Curvature_Intensity". The entry "dsf_Curvature_Intensity"
        /// further down is separate, so the two may hold different text.
        /// </summary>
        internal static string d_Curvature_Intensity {
            get {
                return ResourceManager.GetString("d_Curvature_Intensity", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key "Define_Blocks"; unrelated to "Block_List" and "Extract_Nested_Blocks" apart from
        /// the shared word.
        /// </summary>
        internal static global::System.Drawing.Bitmap Define_Blocks {
            get {
                object obj = ResourceManager.GetObject("Define_Blocks", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Deglitch".
        /// </summary>
        internal static global::System.Drawing.Bitmap Deglitch {
            get {
                object obj = ResourceManager.GetObject("Deglitch", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "digitizer".
        /// </summary>
        internal static global::System.Drawing.Bitmap digitizer {
            get {
                object obj = ResourceManager.GetObject("digitizer", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Dispatch".
        /// </summary>
        internal static global::System.Drawing.Bitmap Dispatch {
            get {
                object obj = ResourceManager.GetObject("Dispatch", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "DispLines97"; the digits are key text.
        /// </summary>
        internal static global::System.Drawing.Bitmap DispLines97 {
            get {
                object obj = ResourceManager.GetObject("DispLines97", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// "Dot_Text" holds a string, while "DOTEXT" below is read as an image. The keys differ,
        /// and each getter uses the method that matches its type.
        /// </summary>
        internal static string Dot_Text {
            get {
                return ResourceManager.GetString("Dot_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key "DOTEXT"; reading it through GetString instead would throw InvalidOperationException
        /// if the entry is an image.
        /// </summary>
        internal static global::System.Drawing.Bitmap DOTEXT {
            get {
                object obj = ResourceManager.GetObject("DOTEXT", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// String keyed "ds_bound"; null if the entry is absent.
        /// </summary>
        internal static string ds_bound {
            get {
                return ResourceManager.GetString("ds_bound", resourceCulture);
            }
        }
       
        /// <summary>
        /// String keyed "ds_Charge".
        /// </summary>
        internal static string ds_Charge {
            get {
                return ResourceManager.GetString("ds_Charge", resourceCulture);
            }
        }
        /// <summary>
        /// String keyed "dsf_Curvature_Intensity", independent of "d_Curvature_Intensity" above.
        /// </summary>
        internal static string dsf_Curvature_Intensity {
            get {
                return ResourceManager.GetString("dsf_Curvature_Intensity", resourceCulture);
            }
        }
        /// <summary>
        /// String keyed "dsf_Curve".
        /// </summary>
        internal static string dsf_Curve {
            get {
                return ResourceManager.GetString("dsf_Curve", resourceCulture);
            }
        }
        /// <summary>
        /// String keyed "dsf_Distance".
        /// </summary>
        internal static string dsf_Distance {
            get {
                return ResourceManager.GetString("dsf_Distance", resourceCulture);
            }
        }
        /// <summary>
        /// String keyed "dsf_fieldResult", with a lower-case f in "field".
        /// </summary>
        internal static string dsf_fieldResult {
            get {
                return ResourceManager.GetString("dsf_fieldResult", resourceCulture);
            }
        }
        /// <summary>
        /// String keyed "dsf_Rotation".
        /// </summary>
        internal static string dsf_Rotation {
            get {
                return ResourceManager.GetString("dsf_Rotation", resourceCulture);
            }
        }
        /// <summary>
        /// String keyed "dsf_Surface".
        /// </summary>
        internal static string dsf_Surface {
            get {
                return ResourceManager.GetString("dsf_Surface", resourceCulture);
            }
        }
        
        /// <summary>
        /// "dual" and "dual24w" are separate keys; nothing here picks one based on size.
        /// </summary>
        internal static global::System.Drawing.Bitmap dual {
            get {
                object obj = ResourceManager.GetObject("dual", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "dual24w".
        /// </summary>
        internal static global::System.Drawing.Bitmap dual24w {
            get {
                object obj = ResourceManager.GetObject("dual24w", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "EmptyParam".
        /// </summary>
        internal static global::System.Drawing.Bitmap EmptyParam {
            get {
                object obj = ResourceManager.GetObject("EmptyParam", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "EmptyTree".
        /// </summary>
        internal static global::System.Drawing.Bitmap EmptyTree {
            get {
                object obj = ResourceManager.GetObject("EmptyTree", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// String keyed "Enable_Mask"; a culture set through Culture can change the returned text.
        /// </summary>
        internal static string Enable_Mask {
            get {
                return ResourceManager.GetString("Enable_Mask", resourceCulture);
            }
        }
        /// <summary>
        /// String keyed "Ensure_Unicode".
        /// </summary>
        internal static string Ensure_Unicode {
            get {
                return ResourceManager.GetString("Ensure_Unicode", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Errect", "Errect_k" and "Errect_k24w" follow the same three-key pattern as the "Angle"
        /// entries, each matched whole.
        /// </summary>
        internal static global::System.Drawing.Bitmap Errect {
            get {
                object obj = ResourceManager.GetObject("Errect", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Errect_k".
        /// </summary>
        internal static global::System.Drawing.Bitmap Errect_k {
            get {
                object obj = ResourceManager.GetObject("Errect_k", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Errect_k24w".
        /// </summary>
        internal static global::System.Drawing.Bitmap Errect_k24w {
            get {
                object obj = ResourceManager.GetObject("Errect_k24w", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "event_gate", "event toggle" and "eventgate" are three different keys, read by three
        /// different properties.
        /// </summary>
        internal static global::System.Drawing.Bitmap event_gate {
            get {
                object obj = ResourceManager.GetObject("event_gate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The property name uses an underscore where the stored key has a space.
        /// </summary>
        internal static global::System.Drawing.Bitmap event_toggle {
            get {
                // The stored key contains a space, which a C# identifier cannot, so this literal
                // and the property name differ. Changing it to an underscore would look up a
                // different key and return null.
                object obj = ResourceManager.GetObject("event toggle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Key "eventgate", with no separator.
        /// </summary>
        internal static global::System.Drawing.Bitmap eventgate {
            get {
                object obj = ResourceManager.GetObject("eventgate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Key "Extract_Nested_Blocks".
        /// </summary>
        internal static global::System.Drawing.Bitmap Extract_Nested_Blocks {
            get {
                object obj = ResourceManager.GetObject("Extract_Nested_Blocks", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// "f_along" and "f_alongobs" are distinct keys.
        /// </summary>
        internal static global::System.Drawing.Bitmap f_along {
            get {
                object obj = ResourceManager.GetObject("f_along", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Key "f_alongobs".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_alongobs {
            get {
                object obj = ResourceManager.GetObject("f_alongobs", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "f_attro" and "f_attrob" are distinct keys that differ by one trailing letter.
        /// </summary>
        internal static global::System.Drawing.Bitmap f_attro {
            get {
                object obj = ResourceManager.GetObject("f_attro", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_attrob".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_attrob {
            get {
                object obj = ResourceManager.GetObject("f_attrob", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_booster".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_booster {
            get {
                object obj = ResourceManager.GetObject("f_booster", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "f_contour" and "f_contour2" are separate entries.
        /// </summary>
        internal static global::System.Drawing.Bitmap f_contour {
            get {
                object obj = ResourceManager.GetObject("f_contour", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_contour2".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_contour2 {
            get {
                object obj = ResourceManager.GetObject("f_contour2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_curvature"; not the same entry as "f_surface_curvature".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_curvature {
            get {
                object obj = ResourceManager.GetObject("f_curvature", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_cvrs".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_cvrs {
            get {
                object obj = ResourceManager.GetObject("f_cvrs", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_drag".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_drag {
            get {
                object obj = ResourceManager.GetObject("f_drag", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_Intensifier".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_Intensifier {
            get {
                object obj = ResourceManager.GetObject("f_Intensifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "f_Noise" and "f_Noise1" are separate keys; "noiseee" further down is another.
        /// </summary>
        internal static global::System.Drawing.Bitmap f_Noise {
            get {
                object obj = ResourceManager.GetObject("f_Noise", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_Noise1".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_Noise1 {
            get {
                object obj = ResourceManager.GetObject("f_Noise1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_Projection".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_Projection {
            get {
                object obj = ResourceManager.GetObject("f_Projection", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "f_pump" and "f_pumper" are different keys, and the shorter one is never found through
        /// the longer.
        /// </summary>
        internal static global::System.Drawing.Bitmap f_pump {
            get {
                object obj = ResourceManager.GetObject("f_pump", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_pumper".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_pumper {
            get {
                object obj = ResourceManager.GetObject("f_pumper", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_radio".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_radio {
            get {
                object obj = ResourceManager.GetObject("f_radio", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_Rotate".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_Rotate {
            get {
                object obj = ResourceManager.GetObject("f_Rotate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "f_surface", "f_surface_curvature" and "f_surfe" are three separate keys.
        /// </summary>
        internal static global::System.Drawing.Bitmap f_surface {
            get {
                object obj = ResourceManager.GetObject("f_surface", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_surface_curvature".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_surface_curvature {
            get {
                object obj = ResourceManager.GetObject("f_surface_curvature", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_surfe".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_surfe {
            get {
                object obj = ResourceManager.GetObject("f_surfe", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_tansorboard", spelled as written.
        /// </summary>
        internal static global::System.Drawing.Bitmap f_tansorboard {
            get {
                object obj = ResourceManager.GetObject("f_tansorboard", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_tensor_Display".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_tensor_Display {
            get {
                object obj = ResourceManager.GetObject("f_tensor_Display", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_transform"; separate from "xform" further down.
        /// </summary>
        internal static global::System.Drawing.Bitmap f_transform {
            get {
                object obj = ResourceManager.GetObject("f_transform", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "f_Trap_a" and "f_Trap_b" are separate entries; "TrapGoal" further down is a third.
        /// </summary>
        internal static global::System.Drawing.Bitmap f_Trap_a {
            get {
                object obj = ResourceManager.GetObject("f_Trap_a", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_Trap_b".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_Trap_b {
            get {
                object obj = ResourceManager.GetObject("f_Trap_b", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_Traveler".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_Traveler {
            get {
                object obj = ResourceManager.GetObject("f_Traveler", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "f_Vector".
        /// </summary>
        internal static global::System.Drawing.Bitmap f_Vector {
            get {
                object obj = ResourceManager.GetObject("f_Vector", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "FieldAlign" and "FieldAlign24w" are distinct keys; the same pattern holds for the
        /// "FieldAlong" pair below.
        /// </summary>
        internal static global::System.Drawing.Bitmap FieldAlign {
            get {
                object obj = ResourceManager.GetObject("FieldAlign", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "FieldAlign24w".
        /// </summary>
        internal static global::System.Drawing.Bitmap FieldAlign24w {
            get {
                object obj = ResourceManager.GetObject("FieldAlign24w", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "FieldAlong".
        /// </summary>
        internal static global::System.Drawing.Bitmap FieldAlong {
            get {
                object obj = ResourceManager.GetObject("FieldAlong", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "FieldAlong24w".
        /// </summary>
        internal static global::System.Drawing.Bitmap FieldAlong24w {
            get {
                object obj = ResourceManager.GetObject("FieldAlong24w", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "film" and "film2" are separate entries.
        /// </summary>
        internal static global::System.Drawing.Bitmap film {
            get {
                object obj = ResourceManager.GetObject("film", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "film2".
        /// </summary>
        internal static global::System.Drawing.Bitmap film2 {
            get {
                object obj = ResourceManager.GetObject("film2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "fitBox_m".
        /// </summary>
        internal static global::System.Drawing.Bitmap fitBox_m {
            get {
                object obj = ResourceManager.GetObject("fitBox_m", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "flatt"; "unflatt" further down is a separate entry.
        /// </summary>
        internal static global::System.Drawing.Bitmap flatt {
            get {
                object obj = ResourceManager.GetObject("flatt", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "g_Curcd".
        /// </summary>
        internal static global::System.Drawing.Bitmap g_Curcd {
            get {
                object obj = ResourceManager.GetObject("g_Curcd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "g_distributevectors" and "g_DistVector" are different keys.
        /// </summary>
        internal static global::System.Drawing.Bitmap g_distributevectors {
            get {
                object obj = ResourceManager.GetObject("g_distributevectors", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "g_DistVector".
        /// </summary>
        internal static global::System.Drawing.Bitmap g_DistVector {
            get {
                object obj = ResourceManager.GetObject("g_DistVector", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "g_effective_Vector" and "g_effectiveVector" differ only by an underscore, which is
        /// enough to make them separate entries.
        /// </summary>
        internal static global::System.Drawing.Bitmap g_effective_Vector {
            get {
                object obj = ResourceManager.GetObject("g_effective_Vector", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "g_effectiveVector", without the underscore.
        /// </summary>
        internal static global::System.Drawing.Bitmap g_effectiveVector {
            get {
                object obj = ResourceManager.GetObject("g_effectiveVector", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "g_GaussianVector"; not the entry keyed "GaussianV" below.
        /// </summary>
        internal static global::System.Drawing.Bitmap g_GaussianVector {
            get {
                object obj = ResourceManager.GetObject("g_GaussianVector", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "g_Metavector" uses a lower-case v, unlike "p_MetaVector" further down; with
        /// case-sensitive lookup these never resolve to each other.
        /// </summary>
        internal static global::System.Drawing.Bitmap g_Metavector {
            get {
                object obj = ResourceManager.GetObject("g_Metavector", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "g_MetavectorChoose".
        /// </summary>
        internal static global::System.Drawing.Bitmap g_MetavectorChoose {
            get {
                object obj = ResourceManager.GetObject("g_MetavectorChoose", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "g_overlay"; separate from "ovl" near the end.
        /// </summary>
        internal static global::System.Drawing.Bitmap g_overlay {
            get {
                object obj = ResourceManager.GetObject("g_overlay", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "g_TransPLane", with a capital L; the entry "TransPlane" further down is different.
        /// </summary>
        internal static global::System.Drawing.Bitmap g_TransPLane {
            get {
                object obj = ResourceManager.GetObject("g_TransPLane", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "gate".
        /// </summary>
        internal static global::System.Drawing.Bitmap gate {
            get {
                object obj = ResourceManager.GetObject("gate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "GaussianV".
        /// </summary>
        internal static global::System.Drawing.Bitmap GaussianV {
            get {
                object obj = ResourceManager.GetObject("GaussianV", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "GCubic" and "GCurve" are separate keys.
        /// </summary>
        internal static global::System.Drawing.Bitmap GCubic {
            get {
                object obj = ResourceManager.GetObject("GCubic", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "GCurve".
        /// </summary>
        internal static global::System.Drawing.Bitmap GCurve {
            get {
                object obj = ResourceManager.GetObject("GCurve", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "genecontrol" and "GenePoolController" are unrelated keys despite the shared prefix.
        /// </summary>
        internal static global::System.Drawing.Bitmap genecontrol {
            get {
                object obj = ResourceManager.GetObject("genecontrol", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "GenePoolController".
        /// </summary>
        internal static global::System.Drawing.Bitmap GenePoolController {
            get {
                object obj = ResourceManager.GetObject("GenePoolController", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "geo_region"; different from "network_region" and "TopoRegion".
        /// </summary>
        internal static global::System.Drawing.Bitmap geo_region {
            get {
                object obj = ResourceManager.GetObject("geo_region", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// String lookup for this long key. GetString matches the whole text exactly, so the
        /// resource file entry must carry this full name.
        /// </summary>
        internal static string Geometry_Field_Curve_RegisterInputParams_Effective_Distance {
            get {
                return ResourceManager.GetString("Geometry_Field_Curve_RegisterInputParams_Effective_Distance", resourceCulture);
            }
        }
        /// <summary>
        /// String keyed "GeoSub".
        /// </summary>
        internal static string GeoSub {
            get {
                return ResourceManager.GetString("GeoSub", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key "GMD".
        /// </summary>
        internal static global::System.Drawing.Bitmap GMD {
            get {
                object obj = ResourceManager.GetObject("GMD", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// String keyed "gn_MetaV"; this is text, not one of the MetaVector images.
        /// </summary>
        internal static string gn_MetaV {
            get {
                return ResourceManager.GetString("gn_MetaV", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key "Gnull".
        /// </summary>
        internal static global::System.Drawing.Bitmap Gnull {
            get {
                object obj = ResourceManager.GetObject("Gnull", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "GraphController".
        /// </summary>
        internal static global::System.Drawing.Bitmap GraphController {
            get {
                object obj = ResourceManager.GetObject("GraphController", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// "GroupAll" and "GroupAllDesc" are separate string entries; the longer one is not found
        /// through the shorter.
        /// </summary>
        internal static string GroupAll {
            get {
                return ResourceManager.GetString("GroupAll", resourceCulture);
            }
        }
        /// <summary>
        /// String keyed "GroupAllDesc".
        /// </summary>
        internal static string GroupAllDesc {
            get {
                return ResourceManager.GetString("GroupAllDesc", resourceCulture);
            }
        }
        /// <summary>
        /// String keyed "GroupBy".
        /// </summary>
        internal static string GroupBy {
            get {
                return ResourceManager.GetString("GroupBy", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key "Gsigmoid"; "Sigmoid" further down is another entry.
        /// </summary>
        internal static global::System.Drawing.Bitmap Gsigmoid {
            get {
                object obj = ResourceManager.GetObject("Gsigmoid", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "h5", read and cast like the other images.
        /// </summary>
        internal static global::System.Drawing.Bitmap h5 {
            get {
                object obj = ResourceManager.GetObject("h5", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The "Hatch_Create", "Hatch_Modify" and two "Hatch_Explode" keys, plus "Hatch" near the
        /// end, are all separate lookups.
        /// </summary>
        internal static global::System.Drawing.Bitmap Hatch_Create {
            get {
                object obj = ResourceManager.GetObject("Hatch_Create", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Hatch_Explode".
        /// </summary>
        internal static global::System.Drawing.Bitmap Hatch_Explode {
            get {
                object obj = ResourceManager.GetObject("Hatch_Explode", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Hatch_Explode1"; the trailing digit makes it a different entry from
        /// "Hatch_Explode".
        /// </summary>
        internal static global::System.Drawing.Bitmap Hatch_Explode1 {
            get {
                object obj = ResourceManager.GetObject("Hatch_Explode1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Hatch_Modify".
        /// </summary>
        internal static global::System.Drawing.Bitmap Hatch_Modify {
            get {
                object obj = ResourceManager.GetObject("Hatch_Modify", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "heteroptera24", all lower case.
        /// </summary>
        internal static global::System.Drawing.Bitmap heteroptera24 {
            get {
                object obj = ResourceManager.GetObject("heteroptera24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "hgg" and "hgX" are separate keys.
        /// </summary>
        internal static global::System.Drawing.Bitmap hgg {
            get {
                object obj = ResourceManager.GetObject("hgg", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "hgX", with a capital X.
        /// </summary>
        internal static global::System.Drawing.Bitmap hgX {
            get {
                object obj = ResourceManager.GetObject("hgX", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Hold".
        /// </summary>
        internal static global::System.Drawing.Bitmap Hold {
            get {
                object obj = ResourceManager.GetObject("Hold", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// String lookup for the single-character key "I"; it follows the same null-on-absent rule
        /// as the other strings.
        /// </summary>
        internal static string I {
            get {
                return ResourceManager.GetString("I", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key "imgres".
        /// </summary>
        internal static global::System.Drawing.Bitmap imgres {
            get {
                object obj = ResourceManager.GetObject("imgres", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "InterNEt", mixed case as written; case-sensitive lookup requires the stored key to
        /// match exactly.
        /// </summary>
        internal static global::System.Drawing.Bitmap InterNEt {
            get {
                object obj = ResourceManager.GetObject("InterNEt", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "InterProxy"; different from "proxy" further down.
        /// </summary>
        internal static global::System.Drawing.Bitmap InterProxy {
            get {
                object obj = ResourceManager.GetObject("InterProxy", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "intertopodraw".
        /// </summary>
        internal static global::System.Drawing.Bitmap intertopodraw {
            get {
                object obj = ResourceManager.GetObject("intertopodraw", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// String keyed by this full sentence-like name. GetString requires the resource file entry
        /// to carry exactly this text, underscores included.
        /// </summary>
        internal static string InterTopology_AppendAdditionalMenuItems_Draws_arc_for_connection_within_a_branch__intra_connections_ {
            get {
                return ResourceManager.GetString("InterTopology_AppendAdditionalMenuItems_Draws_arc_for_connection_within_a_branch__intra_connections_", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key "IntervalsConnection".
        /// </summary>
        internal static global::System.Drawing.Bitmap IntervalsConnection {
            get {
                object obj = ResourceManager.GetObject("IntervalsConnection", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "intrvl_01" through "intrvl_03" are three separate keys; the zero-padded numbers are
        /// just key text.
        /// </summary>
        internal static global::System.Drawing.Bitmap intrvl_01 {
            get {
                object obj = ResourceManager.GetObject("intrvl_01", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "intrvl_02".
        /// </summary>
        internal static global::System.Drawing.Bitmap intrvl_02 {
            get {
                object obj = ResourceManager.GetObject("intrvl_02", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "intrvl_03".
        /// </summary>
        internal static global::System.Drawing.Bitmap intrvl_03 {
            get {
                object obj = ResourceManager.GetObject("intrvl_03", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// String keyed "IsNormal".
        /// </summary>
        internal static string IsNormal {
            get {
                return ResourceManager.GetString("IsNormal", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key "Jelum"; "c_Jellum" further down is a differently spelled, separate key.
        /// </summary>
        internal static global::System.Drawing.Bitmap Jelum {
            get {
                object obj = ResourceManager.GetObject("Jelum", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "LinePlane".
        /// </summary>
        internal static global::System.Drawing.Bitmap LinePlane {
            get {
                object obj = ResourceManager.GetObject("LinePlane", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "lock1", the second lock entry beside "_lock".
        /// </summary>
        internal static global::System.Drawing.Bitmap lock1 {
            get {
                object obj = ResourceManager.GetObject("lock1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "m_AverageWeighrwd", matched with this exact spelling.
        /// </summary>
        internal static global::System.Drawing.Bitmap m_AverageWeighrwd {
            get {
                object obj = ResourceManager.GetObject("m_AverageWeighrwd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "m_interpolate".
        /// </summary>
        internal static global::System.Drawing.Bitmap m_interpolate {
            get {
                object obj = ResourceManager.GetObject("m_interpolate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "Match_Boundries" and "Match_Region" are separate keys.
        /// </summary>
        internal static global::System.Drawing.Bitmap Match_Boundries {
            get {
                object obj = ResourceManager.GetObject("Match_Boundries", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Match_Region".
        /// </summary>
        internal static global::System.Drawing.Bitmap Match_Region {
            get {
                object obj = ResourceManager.GetObject("Match_Region", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "MST", "MST_pre", "MST_w", "MST1" and "MSTW" are five distinct keys. "MST_w" and "MSTW"
        /// differ by an underscore and the case of w, so they do not refer to the same entry.
        /// </summary>
        internal static global::System.Drawing.Bitmap MST {
            get {
                object obj = ResourceManager.GetObject("MST", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "MST_pre".
        /// </summary>
        internal static global::System.Drawing.Bitmap MST_pre {
            get {
                object obj = ResourceManager.GetObject("MST_pre", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "MST_w".
        /// </summary>
        internal static global::System.Drawing.Bitmap MST_w {
            get {
                object obj = ResourceManager.GetObject("MST_w", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "MST1".
        /// </summary>
        internal static global::System.Drawing.Bitmap MST1 {
            get {
                object obj = ResourceManager.GetObject("MST1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "MSTW".
        /// </summary>
        internal static global::System.Drawing.Bitmap MSTW {
            get {
                object obj = ResourceManager.GetObject("MSTW", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "MultiTOPO".
        /// </summary>
        internal static global::System.Drawing.Bitmap MultiTOPO {
            get {
                object obj = ResourceManager.GetObject("MultiTOPO", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "n_Conicmapper".
        /// </summary>
        internal static global::System.Drawing.Bitmap n_Conicmapper {
            get {
                object obj = ResourceManager.GetObject("n_Conicmapper", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "n_CreateNodeHhper".
        /// </summary>
        internal static global::System.Drawing.Bitmap n_CreateNodeHhper {
            get {
                object obj = ResourceManager.GetObject("n_CreateNodeHhper", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "n_fromgeo".
        /// </summary>
        internal static global::System.Drawing.Bitmap n_fromgeo {
            get {
                object obj = ResourceManager.GetObject("n_fromgeo", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "n_Grider".
        /// </summary>
        internal static global::System.Drawing.Bitmap n_Grider {
            get {
                object obj = ResourceManager.GetObject("n_Grider", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "n_spacesyntax".
        /// </summary>
        internal static global::System.Drawing.Bitmap n_spacesyntax {
            get {
                object obj = ResourceManager.GetObject("n_spacesyntax", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "n_Symetrical_Interval", separate from the "c_" entry with the same ending.
        /// </summary>
        internal static global::System.Drawing.Bitmap n_Symetrical_Interval {
            get {
                object obj = ResourceManager.GetObject("n_Symetrical_Interval", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Nested_Count".
        /// </summary>
        internal static global::System.Drawing.Bitmap Nested_Count {
            get {
                object obj = ResourceManager.GetObject("Nested_Count", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "network_fromtp" and "network_tp" are different keys.
        /// </summary>
        internal static global::System.Drawing.Bitmap network_fromtp {
            get {
                object obj = ResourceManager.GetObject("network_fromtp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "network_region", "network_region2" and "network_regionexplod" are three separate
        /// entries.
        /// </summary>
        internal static global::System.Drawing.Bitmap network_region {
            get {
                object obj = ResourceManager.GetObject("network_region", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "network_region2".
        /// </summary>
        internal static global::System.Drawing.Bitmap network_region2 {
            get {
                object obj = ResourceManager.GetObject("network_region2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "network_regionexplod".
        /// </summary>
        internal static global::System.Drawing.Bitmap network_regionexplod {
            get {
                object obj = ResourceManager.GetObject("network_regionexplod", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "network_tp".
        /// </summary>
        internal static global::System.Drawing.Bitmap network_tp {
            get {
                object obj = ResourceManager.GetObject("network_tp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "networkembody".
        /// </summary>
        internal static global::System.Drawing.Bitmap networkembody {
            get {
                object obj = ResourceManager.GetObject("networkembody", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "noiseee".
        /// </summary>
        internal static global::System.Drawing.Bitmap noiseee {
            get {
                object obj = ResourceManager.GetObject("noiseee", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "normalizer".
        /// </summary>
        internal static global::System.Drawing.Bitmap normalizer {
            get {
                object obj = ResourceManager.GetObject("normalizer", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "NumberBufferMassAddition"; the image read by "VectorBufferMassAddition" further
        /// down is a separate entry.
        /// </summary>
        internal static global::System.Drawing.Bitmap NumberBufferMassAddition {
            get {
                object obj = ResourceManager.GetObject("NumberBufferMassAddition", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "oilcan".
        /// </summary>
        internal static global::System.Drawing.Bitmap oilcan {
            get {
                object obj = ResourceManager.GetObject("oilcan", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "OMS".
        /// </summary>
        internal static global::System.Drawing.Bitmap OMS {
            get {
                object obj = ResourceManager.GetObject("OMS", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// String keyed "On_Screen".
        /// </summary>
        internal static string On_Screen {
            get {
                return ResourceManager.GetString("On_Screen", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key "p_MetaVector" with a capital V, distinct from "g_Metavector".
        /// </summary>
        internal static global::System.Drawing.Bitmap p_MetaVector {
            get {
                object obj = ResourceManager.GetObject("p_MetaVector", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// String keyed "ParamOption".
        /// </summary>
        internal static string ParamOption {
            get {
                return ResourceManager.GetString("ParamOption", resourceCulture);
            }
        }

        /// <summary>
        /// "PathFind" and "pathfinder" differ in case and length, so they are separate entries.
        /// </summary>
        internal static global::System.Drawing.Bitmap PathFind {
            get {
                object obj = ResourceManager.GetObject("PathFind", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "pathfinder".
        /// </summary>
        internal static global::System.Drawing.Bitmap pathfinder {
            get {
                object obj = ResourceManager.GetObject("pathfinder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Planar_Curve".
        /// </summary>
        internal static global::System.Drawing.Bitmap Planar_Curve {
            get {
                object obj = ResourceManager.GetObject("Planar_Curve", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "pointmodul".
        /// </summary>
        internal static global::System.Drawing.Bitmap pointmodul {
            get {
                object obj = ResourceManager.GetObject("pointmodul", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "pointnumber".
        /// </summary>
        internal static global::System.Drawing.Bitmap pointnumber {
            get {
                object obj = ResourceManager.GetObject("pointnumber", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "possibility" and "possibility_Value" are separate keys.
        /// </summary>
        internal static global::System.Drawing.Bitmap possibility {
            get {
                object obj = ResourceManager.GetObject("possibility", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "possibility_Value".
        /// </summary>
        internal static global::System.Drawing.Bitmap possibility_Value {
            get {
                object obj = ResourceManager.GetObject("possibility_Value", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// String keyed "ProjectionCase".
        /// </summary>
        internal static string ProjectionCase {
            get {
                return ResourceManager.GetString("ProjectionCase", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key "Projector".
        /// </summary>
        internal static global::System.Drawing.Bitmap Projector {
            get {
                object obj = ResourceManager.GetObject("Projector", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "proxy".
        /// </summary>
        internal static global::System.Drawing.Bitmap proxy {
            get {
                object obj = ResourceManager.GetObject("proxy", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "r_Distribution".
        /// </summary>
        internal static global::System.Drawing.Bitmap r_Distribution {
            get {
                object obj = ResourceManager.GetObject("r_Distribution", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "R_Eval" and "R_Grid" start with a capital R, unlike the lower-case "r_" keys around
        /// them; case must match.
        /// </summary>
        internal static global::System.Drawing.Bitmap R_Eval {
            get {
                object obj = ResourceManager.GetObject("R_Eval", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "R_Grid".
        /// </summary>
        internal static global::System.Drawing.Bitmap R_Grid {
            get {
                object obj = ResourceManager.GetObject("R_Grid", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "r_Plane".
        /// </summary>
        internal static global::System.Drawing.Bitmap r_Plane {
            get {
                object obj = ResourceManager.GetObject("r_Plane", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "r_Probability" and "r_ProbilityGeo" are spelled differently and are separate entries.
        /// </summary>
        internal static global::System.Drawing.Bitmap r_Probability {
            get {
                object obj = ResourceManager.GetObject("r_Probability", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "r_ProbilityGeo".
        /// </summary>
        internal static global::System.Drawing.Bitmap r_ProbilityGeo {
            get {
                object obj = ResourceManager.GetObject("r_ProbilityGeo", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "r_SimplexNumber" and "r_SimplexVector" are separate keys; "rds_SimplexScale" below is
        /// text rather than an image.
        /// </summary>
        internal static global::System.Drawing.Bitmap r_SimplexNumber {
            get {
                object obj = ResourceManager.GetObject("r_SimplexNumber", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "r_SimplexVector".
        /// </summary>
        internal static global::System.Drawing.Bitmap r_SimplexVector {
            get {
                object obj = ResourceManager.GetObject("r_SimplexVector", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "r1c6".
        /// </summary>
        internal static global::System.Drawing.Bitmap r1c6 {
            get {
                object obj = ResourceManager.GetObject("r1c6", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Random_Aloocator", spelled as written.
        /// </summary>
        internal static global::System.Drawing.Bitmap Random_Aloocator {
            get {
                object obj = ResourceManager.GetObject("Random_Aloocator", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Random_Planes".
        /// </summary>
        internal static global::System.Drawing.Bitmap Random_Planes {
            get {
                object obj = ResourceManager.GetObject("Random_Planes", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "random_position".
        /// </summary>
        internal static global::System.Drawing.Bitmap random_position {
            get {
                object obj = ResourceManager.GetObject("random_position", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "random_range".
        /// </summary>
        internal static global::System.Drawing.Bitmap random_range {
            get {
                object obj = ResourceManager.GetObject("random_range", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "random_vector" and "random_vector_1" are distinct entries.
        /// </summary>
        internal static global::System.Drawing.Bitmap random_vector {
            get {
                object obj = ResourceManager.GetObject("random_vector", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "random_vector_1".
        /// </summary>
        internal static global::System.Drawing.Bitmap random_vector_1 {
            get {
                object obj = ResourceManager.GetObject("random_vector_1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "randomization".
        /// </summary>
        internal static global::System.Drawing.Bitmap randomization {
            get {
                object obj = ResourceManager.GetObject("randomization", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// String keyed "rds_SimplexScale".
        /// </summary>
        internal static string rds_SimplexScale {
            get {
                return ResourceManager.GetString("rds_SimplexScale", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key "RebuildNet"; separate from "TopoRebuild".
        /// </summary>
        internal static global::System.Drawing.Bitmap RebuildNet {
            get {
                object obj = ResourceManager.GetObject("RebuildNet", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "reconst".
        /// </summary>
        internal static global::System.Drawing.Bitmap reconst {
            get {
                object obj = ResourceManager.GetObject("reconst", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "RegionExplode".
        /// </summary>
        internal static global::System.Drawing.Bitmap RegionExplode {
            get {
                object obj = ResourceManager.GetObject("RegionExplode", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "RegionParam".
        /// </summary>
        internal static global::System.Drawing.Bitmap RegionParam {
            get {
                object obj = ResourceManager.GetObject("RegionParam", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "RegionPerceptive".
        /// </summary>
        internal static global::System.Drawing.Bitmap RegionPerceptive {
            get {
                object obj = ResourceManager.GetObject("RegionPerceptive", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "replace".
        /// </summary>
        internal static global::System.Drawing.Bitmap replace {
            get {
                object obj = ResourceManager.GetObject("replace", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// String keyed "s_refresh".
        /// </summary>
        internal static string s_refresh {
            get {
                return ResourceManager.GetString("s_refresh", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key "sand_clock".
        /// </summary>
        internal static global::System.Drawing.Bitmap sand_clock {
            get {
                object obj = ResourceManager.GetObject("sand_clock", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "select" and "select_2" are separate entries.
        /// </summary>
        internal static global::System.Drawing.Bitmap select {
            get {
                object obj = ResourceManager.GetObject("select", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "select_2".
        /// </summary>
        internal static global::System.Drawing.Bitmap select_2 {
            get {
                object obj = ResourceManager.GetObject("select_2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "shell".
        /// </summary>
        internal static global::System.Drawing.Bitmap shell {
            get {
                object obj = ResourceManager.GetObject("shell", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "shortestpath".
        /// </summary>
        internal static global::System.Drawing.Bitmap shortestpath {
            get {
                object obj = ResourceManager.GetObject("shortestpath", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Sigmoid".
        /// </summary>
        internal static global::System.Drawing.Bitmap Sigmoid {
            get {
                object obj = ResourceManager.GetObject("Sigmoid", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "SlingShot".
        /// </summary>
        internal static global::System.Drawing.Bitmap SlingShot {
            get {
                object obj = ResourceManager.GetObject("SlingShot", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Slop_k".
        /// </summary>
        internal static global::System.Drawing.Bitmap Slop_k {
            get {
                object obj = ResourceManager.GetObject("Slop_k", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "SplitGate".
        /// </summary>
        internal static global::System.Drawing.Bitmap SplitGate {
            get {
                object obj = ResourceManager.GetObject("SplitGate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Symetrical_extend_Interval".
        /// </summary>
        internal static global::System.Drawing.Bitmap Symetrical_extend_Interval {
            get {
                object obj = ResourceManager.GetObject("Symetrical_extend_Interval", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "tap".
        /// </summary>
        internal static global::System.Drawing.Bitmap tap {
            get {
                object obj = ResourceManager.GetObject("tap", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Taxonode".
        /// </summary>
        internal static global::System.Drawing.Bitmap Taxonode {
            get {
                object obj = ResourceManager.GetObject("Taxonode", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "te", read and cast like the other images.
        /// </summary>
        internal static global::System.Drawing.Bitmap te {
            get {
                object obj = ResourceManager.GetObject("te", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Key "Text__m" with a double underscore.
        /// </summary>
        internal static global::System.Drawing.Bitmap Text__m {
            get {
                object obj = ResourceManager.GetObject("Text__m", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "Text_Create" and "Text_Modify" are separate keys, unrelated to the "c_Text" entries.
        /// </summary>
        internal static global::System.Drawing.Bitmap Text_Create {
            get {
                object obj = ResourceManager.GetObject("Text_Create", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Text_Modify".
        /// </summary>
        internal static global::System.Drawing.Bitmap Text_Modify {
            get {
                object obj = ResourceManager.GetObject("Text_Modify", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "topodisp".
        /// </summary>
        internal static global::System.Drawing.Bitmap topodisp {
            get {
                object obj = ResourceManager.GetObject("topodisp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "TopoFromLines".
        /// </summary>
        internal static global::System.Drawing.Bitmap TopoFromLines {
            get {
                object obj = ResourceManager.GetObject("TopoFromLines", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "toponet".
        /// </summary>
        internal static global::System.Drawing.Bitmap toponet {
            get {
                object obj = ResourceManager.GetObject("toponet", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "TopoRebuild".
        /// </summary>
        internal static global::System.Drawing.Bitmap TopoRebuild {
            get {
                object obj = ResourceManager.GetObject("TopoRebuild", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "TopoRegion".
        /// </summary>
        internal static global::System.Drawing.Bitmap TopoRegion {
            get {
                object obj = ResourceManager.GetObject("TopoRegion", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Trailer".
        /// </summary>
        internal static global::System.Drawing.Bitmap Trailer {
            get {
                object obj = ResourceManager.GetObject("Trailer", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "TransPlane", with a lower-case l.
        /// </summary>
        internal static global::System.Drawing.Bitmap TransPlane {
            get {
                object obj = ResourceManager.GetObject("TransPlane", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "TrapGoal".
        /// </summary>
        internal static global::System.Drawing.Bitmap TrapGoal {
            get {
                object obj = ResourceManager.GetObject("TrapGoal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "unflatt".
        /// </summary>
        internal static global::System.Drawing.Bitmap unflatt {
            get {
                object obj = ResourceManager.GetObject("unflatt", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "Untitled_1_06", "Untitled_1_41" and "Untitled_2_10" are three separate keys; their
        /// numbers are just key text.
        /// </summary>
        internal static global::System.Drawing.Bitmap Untitled_1_06 {
            get {
                object obj = ResourceManager.GetObject("Untitled_1_06", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Untitled_1_41".
        /// </summary>
        internal static global::System.Drawing.Bitmap Untitled_1_41 {
            get {
                object obj = ResourceManager.GetObject("Untitled_1_41", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "Untitled_2_10".
        /// </summary>
        internal static global::System.Drawing.Bitmap Untitled_2_10 {
            get {
                object obj = ResourceManager.GetObject("Untitled_2_10", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "val_Alocator".
        /// </summary>
        internal static global::System.Drawing.Bitmap val_Alocator {
            get {
                object obj = ResourceManager.GetObject("val_Alocator", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "VectorBufferMassAddition".
        /// </summary>
        internal static global::System.Drawing.Bitmap VectorBufferMassAddition {
            get {
                object obj = ResourceManager.GetObject("VectorBufferMassAddition", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "VectorProject".
        /// </summary>
        internal static global::System.Drawing.Bitmap VectorProject {
            get {
                object obj = ResourceManager.GetObject("VectorProject", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "wandering".
        /// </summary>
        internal static global::System.Drawing.Bitmap wandering {
            get {
                object obj = ResourceManager.GetObject("wandering", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "WebRequest"; this getter only reads an embedded image and makes no network call.
        /// </summary>
        internal static global::System.Drawing.Bitmap WebRequest {
            get {
                object obj = ResourceManager.GetObject("WebRequest", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "zx", read and cast like the other images.
        /// </summary>
        internal static global::System.Drawing.Bitmap zx {
            get {
                object obj = ResourceManager.GetObject("zx", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// String keyed "HeteroTitle"; like every string here, it returns null if the entry is
        /// absent and follows the Culture override.
        /// </summary>
        internal static string HeteroTitle {
            get {
                return ResourceManager.GetString("HeteroTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// String keyed "ToolSub".
        /// </summary>
        internal static string ToolSub {
            get {
                return ResourceManager.GetString("ToolSub", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key "Hatch" on its own, separate from the "Hatch_" entries above.
        /// </summary>
        internal static global::System.Drawing.Bitmap Hatch {
            get {
                object obj = ResourceManager.GetObject("Hatch", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "ovl".
        /// </summary>
        internal static global::System.Drawing.Bitmap ovl {
            get {
                object obj = ResourceManager.GetObject("ovl", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "quickbaker".
        /// </summary>
        internal static global::System.Drawing.Bitmap quickbaker {
            get {
                object obj = ResourceManager.GetObject("quickbaker", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "xform".
        /// </summary>
        internal static global::System.Drawing.Bitmap xform {
            get {
                object obj = ResourceManager.GetObject("xform", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// "c__Key_Alocator" uses two underscores, matching the "c__Path_Alocator" pattern above.
        /// </summary>
        internal static global::System.Drawing.Bitmap c__Key_Alocator {
            get {
                object obj = ResourceManager.GetObject("c__Key_Alocator", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "c_Jellum".
        /// </summary>
        internal static global::System.Drawing.Bitmap c_Jellum {
            get {
                object obj = ResourceManager.GetObject("c_Jellum", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "attractori", a lower-case entry separate from "Attractor".
        /// </summary>
        internal static global::System.Drawing.Bitmap attractori {
            get {
                object obj = ResourceManager.GetObject("attractori", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Key "phone"; like every getter here, it returns null rather than throwing when this key
        /// is missing from an otherwise found resource set.
        /// </summary>
        internal static global::System.Drawing.Bitmap phone {
            get {
                object obj = ResourceManager.GetObject("phone", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
