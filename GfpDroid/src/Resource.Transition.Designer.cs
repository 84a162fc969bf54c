#pragma warning disable 1591

namespace NorvaTro.Gfp.Droid
{
public partial class Resource {
    
    public partial class Styleable {
        
        private Styleable() {
        }
    }
    
    public partial class Transition {
        
        // aapt resource value: 0x7f120000
        public const int lb_browse_enter_transition = 2131886080;
        
        // aapt resource value: 0x7f120001
        public const int lb_browse_entrance_transition = 2131886081;
        
        // aapt resource value: 0x7f120002
        public const int lb_browse_headers_in = 2131886082;
        
        // aapt resource value: 0x7f120003
        public const int lb_browse_headers_out = 2131886083;
        
        // aapt resource value: 0x7f120004
        public const int lb_browse_return_transition = 2131886084;
        
        // aapt resource value: 0x7f120005
        public const int lb_details_enter_transition = 2131886085;
        
        // aapt resource value: 0x7f120006
        public const int lb_details_return_transition = 2131886086;
        
        // aapt resource value: 0x7f120007
        public const int lb_enter_transition = 2131886087;
        
        // aapt resource value: 0x7f120008
        public const int lb_guidedstep_activity_enter = 2131886088;
        
        // aapt resource value: 0x7f120009
        public const int lb_guidedstep_activity_enter_bottom = 2131886089;
        
        // aapt resource value: 0x7f12000a
        public const int lb_return_transition = 2131886090;
        
        // aapt resource value: 0x7f12000b
        public const int lb_shared_element_enter_transition = 2131886091;
        
        // aapt resource value: 0x7f12000c
        public const int lb_shared_element_return_transition = 2131886092;
        
        // aapt resource value: 0x7f12000d
        public const int lb_title_in = 2131886093;
        
        // aapt resource value: 0x7f12000e
        public const int lb_title_out = 2131886094;
        
        // aapt resource value: 0x7f12000f
        public const int lb_vertical_grid_enter_transition = 2131886095;
        
        // aapt resource value: 0x7f120010
        public const int lb_vertical_grid_entrance_transition = 2131886096;
        
        // aapt resource value: 0x7f120011
        public const int lb_vertical_grid_return_transition = 2131886097;
        
        static Transition() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
        
        private Transition() {
        }
    }
    
    public partial class Xml {
        
        // aapt resource value: 0x7f130000
        public const int image_share_filepaths = 2131951616;
        
        // aapt resource value: 0x7f130001
        public const int standalone_badge = 2131951617;
        
        // aapt resource value: 0x7f130002
        public const int standalone_badge_gravity_bottom_end = 2131951618;
        
        // aapt resource value: 0x7f130003
        public const int standalone_badge_gravity_bottom_start = 2131951619;
        
        // aapt resource value: 0x7f130004
        public const int standalone_badge_gravity_top_start = 2131951620;
        
        // aapt resource value: 0x7f130005
        public const int standalone_badge_offset = 2131951621;
        
        // aapt resource value: 0x7f130006
        public const int xamarin_essentials_fileprovider_file_paths = 2131951622;
        
        static Xml() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
        
        private Xml() {
        }
    }
}
}
#pragma warning restore 1591
