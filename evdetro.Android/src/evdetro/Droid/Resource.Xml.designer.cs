#pragma warning disable 1591

namespace evdetro.Droid {
	public partial class Resource {
		
		public partial class Styleable {
			
			private Styleable() {
			}
		}
		
		public partial class Xml {
			
			// aapt resource value: 0x7f110000
			public const int costs_widget_provider = 2131820544;
			
			// aapt resource value: 0x7f110001
			public const int image_share_filepaths = 2131820545;
			
			// aapt resource value: 0x7f110002
			public const int standalone_badge = 2131820546;
			
			// aapt resource value: 0x7f110003
			public const int standalone_badge_gravity_bottom_end = 2131820547;
			
			// aapt resource value: 0x7f110004
			public const int standalone_badge_gravity_bottom_start = 2131820548;
			
			// aapt resource value: 0x7f110005
			public const int standalone_badge_gravity_top_start = 2131820549;
			
			// aapt resource value: 0x7f110006
			public const int standalone_badge_offset = 2131820550;
			
			// aapt resource value: 0x7f110007
			public const int xamarin_essentials_fileprovider_file_paths = 2131820551;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
