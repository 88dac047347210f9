namespace Heteroptera.Components {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Res_ObjectIcons {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Res_ObjectIcons() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Grasshopper.Res_ObjectIcons", typeof(Res_ObjectIcons).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static global::System.Drawing.Bitmap Balloon_Error_24x24 {
            get {
                object obj = ResourceManager.GetObject("Balloon_Error_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Balloon_Info_24x24 {
            get {
                object obj = ResourceManager.GetObject("Balloon_Info_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Balloon_Warning_24x24 {
            get {
                object obj = ResourceManager.GetObject("Balloon_Warning_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ContentDetails_24x24 {
            get {
                object obj = ResourceManager.GetObject("ContentDetails_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap FilterRules_AndOperator_24x24 {
            get {
                object obj = ResourceManager.GetObject("FilterRules_AndOperator_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap FilterRules_Contains_24x24 {
            get {
                object obj = ResourceManager.GetObject("FilterRules_Contains_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap FilterRules_Equality_24x24 {
            get {
                object obj = ResourceManager.GetObject("FilterRules_Equality_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap FilterRules_Intersection_24x24 {
            get {
                object obj = ResourceManager.GetObject("FilterRules_Intersection_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap FilterRules_LargerThan_24x24 {
            get {
                object obj = ResourceManager.GetObject("FilterRules_LargerThan_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap FilterRules_NotOperator_24x24 {
            get {
                object obj = ResourceManager.GetObject("FilterRules_NotOperator_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap FilterRules_OrOperator_24x24 {
            get {
                object obj = ResourceManager.GetObject("FilterRules_OrOperator_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap FilterRules_RegEx_24x24 {
            get {
                object obj = ResourceManager.GetObject("FilterRules_RegEx_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap FilterRules_SmallerThan_24x24 {
            get {
                object obj = ResourceManager.GetObject("FilterRules_SmallerThan_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap FilterRules_Union_24x24 {
            get {
                object obj = ResourceManager.GetObject("FilterRules_Union_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Grasshopper_Core_24x24 {
            get {
                object obj = ResourceManager.GetObject("Grasshopper_Core_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap GroupObjects_24x24 {
            get {
                object obj = ResourceManager.GetObject("GroupObjects_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Icon_Black_24x24 {
            get {
                object obj = ResourceManager.GetObject("Icon_Black_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Icon_White_24x24 {
            get {
                object obj = ResourceManager.GetObject("Icon_White_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap InsertParameter_24x24 {
            get {
                object obj = ResourceManager.GetObject("InsertParameter_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Jump_Object_24x24 {
            get {
                object obj = ResourceManager.GetObject("Jump_Object_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap MergeGroups_24x24 {
            get {
                object obj = ResourceManager.GetObject("MergeGroups_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap NamedGroupObjects_24x24 {
            get {
                object obj = ResourceManager.GetObject("NamedGroupObjects_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_3DTextTag_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_3DTextTag_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_BarGraph_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_BarGraph_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_BooleanToggle_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_BooleanToggle_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_BooleanToggle2_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_BooleanToggle2_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ButtonObject_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ButtonObject_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_CherryPicker_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_CherryPicker_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ClearStructure_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ClearStructure_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_Cluster_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_Cluster_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ClusterGatewayParameter_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ClusterGatewayParameter_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ClusterInput_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ClusterInput_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ClusterOutput_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ClusterOutput_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ColourPicker_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ColourPicker_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ColourPickerChannel_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ColourPickerChannel_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ColourPickerTarget_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ColourPickerTarget_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ColourSwatch_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ColourSwatch_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ColourWheel_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ColourWheel_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_CurvatureGraph_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_CurvatureGraph_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_CustomPreview_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_CustomPreview_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_DataBuffer_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_DataBuffer_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_DataBufferAlways_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_DataBufferAlways_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_DataBufferButton_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_DataBufferButton_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_DataRecorder_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_DataRecorder_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_DialKnob_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_DialKnob_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_DigitScroller_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_DigitScroller_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ExplodeTree_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ExplodeTree_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_FindReplacePath_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_FindReplacePath_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_FlattenStructure_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_FlattenStructure_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_Gradient_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_Gradient_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_Graft_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_Graft_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_GraphMapper_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_GraphMapper_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_Group_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_Group_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ImageSampler_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ImageSampler_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_IsNull_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_IsNull_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_Legend_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_Legend_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_Markup_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_Markup_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_MatchTree_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_MatchTree_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_MatrixFlip_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_MatrixFlip_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_MDSlider_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_MDSlider_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_MetaBall_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_MetaBall_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_MetaBallEx_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_MetaBallEx_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_MetaBallPoint_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_MetaBallPoint_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_NumberSlider_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_NumberSlider_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ParamViewer_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ParamViewer_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_PathCompare_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_PathCompare_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_PathLexer_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_PathLexer_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_PieGraph_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_PieGraph_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_Placeholder_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_Placeholder_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_PointList_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_PointList_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_PruneTree_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_PruneTree_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_QuickGraph_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_QuickGraph_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ReadFile_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ReadFile_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_Scribble_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_Scribble_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ShiftDataPaths_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ShiftDataPaths_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_SimplifyTree_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_SimplifyTree_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_SmoothNumbers_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_SmoothNumbers_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_StreamFilter_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_StreamFilter_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_StreamGate_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_StreamGate_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_TextBalloon_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_TextBalloon_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_TextPanel_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_TextPanel_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_TextTag_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_TextTag_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_Timer_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_Timer_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_TimerArrow_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_TimerArrow_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_TreeMask_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_TreeMask_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_TrimTree_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_TrimTree_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_UnflattenTree_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_UnflattenTree_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_Unknown_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_Unknown_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_UserObject_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_UserObject_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ValueList_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ValueList_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Obj_ValueTracker_24x24 {
            get {
                object obj = ResourceManager.GetObject("Obj_ValueTracker_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_2DInterval_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_2DInterval_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_AngularDimension_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_AngularDimension_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Arc_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Arc_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ArrowSettings_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ArrowSettings_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ArrowType_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ArrowType_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_AttributeType_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_AttributeType_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Boolean_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Boolean_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Box_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Box_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Brep_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Brep_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Cache_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Cache_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Centermark_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Centermark_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Circle_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Circle_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ColorGradient_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ColorGradient_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ColorStop_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ColorStop_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Colour_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Colour_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Complex_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Complex_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Constant_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Constant_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Culture_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Culture_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Curve_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Curve_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_DataPath_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_DataPath_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Dimension_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Dimension_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_DimensionSettings_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_DimensionSettings_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_DraftingColour_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_DraftingColour_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_DraftingLinetype_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_DraftingLinetype_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_DraftingLineweight_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_DraftingLineweight_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Extrusion_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Extrusion_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Field_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Field_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Font_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Font_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Generic_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Generic_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Geometry_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Geometry_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_GeometryPipeline_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_GeometryPipeline_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Group_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Group_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Guid_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Guid_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Hatch_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Hatch_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_HatchPattern_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_HatchPattern_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_InstanceDefinition_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_InstanceDefinition_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_InstanceReference_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_InstanceReference_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Integer_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Integer_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Interval_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Interval_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Leader_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Leader_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_LeaderSettings_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_LeaderSettings_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Line_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Line_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Location_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Location_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Matrix_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Matrix_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Mesh_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Mesh_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_MeshFace_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_MeshFace_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_MeshSettings_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_MeshSettings_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ModelComponent_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ModelComponent_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ModelDocument_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ModelDocument_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ModelGeometry_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ModelGeometry_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ModelLayer_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ModelLayer_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ModelLinetype_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ModelLinetype_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ModelMaterial_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ModelMaterial_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Number_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Number_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ObjectDisplayColor_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ObjectDisplayColor_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ObjectDisplayMode_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ObjectDisplayMode_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_OGLShader_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_OGLShader_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_OrdinateDimensionSettings_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_OrdinateDimensionSettings_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Pages_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Pages_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Path_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Path_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Plane_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Plane_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Point_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Point_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_PointCloud_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_PointCloud_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Predicate_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Predicate_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_RadialDimension_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_RadialDimension_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ReadCache_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ReadCache_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Receiver_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Receiver_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Rectangle_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Rectangle_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Script_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Script_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_String_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_String_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_SubD_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_SubD_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Surface_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Surface_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_TextDot_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_TextDot_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_TextEntity_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_TextEntity_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_TextSettings_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_TextSettings_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Time_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Time_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_TolerancesSettings_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_TolerancesSettings_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Transform_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Transform_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_UnitsSettings_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_UnitsSettings_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_UnitSystem_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_UnitSystem_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_UnitSystem_Meters_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_UnitSystem_Meters_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Vector_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Vector_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_Viewport_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_Viewport_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_ViewportFrame_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_ViewportFrame_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Param_WriteCache_24x24 {
            get {
                object obj = ResourceManager.GetObject("Param_WriteCache_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Relay_24x24 {
            get {
                object obj = ResourceManager.GetObject("Relay_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap RemoveParameter_24x24 {
            get {
                object obj = ResourceManager.GetObject("RemoveParameter_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap SplitGroup_24x24 {
            get {
                object obj = ResourceManager.GetObject("SplitGroup_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap UngroupObjects_24x24 {
            get {
                object obj = ResourceManager.GetObject("UngroupObjects_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Widget_Align_24x24 {
            get {
                object obj = ResourceManager.GetObject("Widget_Align_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Widget_Compass_24x24 {
            get {
                object obj = ResourceManager.GetObject("Widget_Compass_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Widget_Markov_24x24 {
            get {
                object obj = ResourceManager.GetObject("Widget_Markov_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Widget_Profiler_24x24 {
            get {
                object obj = ResourceManager.GetObject("Widget_Profiler_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
