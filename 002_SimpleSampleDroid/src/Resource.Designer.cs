#pragma warning disable 1591

namespace SimpleSample.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		
		public partial class String
		{
			public const int abc_action_bar_home_description = 2131492864;
			
			public const int abc_action_bar_up_description = 2131492865;
			
			public const int abc_action_menu_overflow_description = 2131492866;
			
			public const int abc_action_mode_done = 2131492867;
			
			public const int abc_activity_chooser_view_see_all = 2131492868;
			
			public const int abc_activitychooserview_choose_application = 2131492869;
			
			public const int abc_capital_off = 2131492870;
			
			public const int abc_capital_on = 2131492871;
			
			public const int abc_font_family_body_1_material = 2131492872;
			
			public const int abc_font_family_body_2_material = 2131492873;
			
			public const int abc_font_family_button_material = 2131492874;
			
			public const int abc_font_family_caption_material = 2131492875;
			
			public const int abc_font_family_display_1_material = 2131492876;
			
			public const int abc_font_family_display_2_material = 2131492877;
			
			public const int abc_font_family_display_3_material = 2131492878;
			
			public const int abc_font_family_display_4_material = 2131492879;
			
			public const int abc_font_family_headline_material = 2131492880;
			
			public const int abc_font_family_menu_material = 2131492881;
			
			public const int abc_font_family_subhead_material = 2131492882;
			
			public const int abc_font_family_title_material = 2131492883;
			
			public const int abc_search_hint = 2131492884;
			
			public const int abc_searchview_description_clear = 2131492885;
			
			public const int abc_searchview_description_query = 2131492886;
			
			public const int abc_searchview_description_search = 2131492887;
			
			public const int abc_searchview_description_submit = 2131492888;
			
			public const int abc_searchview_description_voice = 2131492889;
			
			public const int abc_shareactionprovider_share_with = 2131492890;
			
			public const int abc_shareactionprovider_share_with_application = 2131492891;
			
			public const int abc_toolbar_collapse_description = 2131492892;
			
			public const int appbar_scrolling_view_behavior = 2131492893;
			
			public const int bottom_sheet_behavior = 2131492894;
			
			public const int character_counter_pattern = 2131492895;
			
			public const int password_toggle_content_description = 2131492896;
			
			public const int path_password_eye = 2131492897;
			
			public const int path_password_eye_mask_strike_through = 2131492898;
			
			public const int path_password_eye_mask_visible = 2131492899;
			
			public const int path_password_strike_through = 2131492900;
			
			public const int q = 2131492901;
			
			public const int quarter = 2131492902;
			
			public const int search_menu_title = 2131492903;
			
			public const int sfchart_close_label = 2131492904;
			
			public const int sfchart_decrease_label = 2131492905;
			
			public const int sfchart_high_label = 2131492906;
			
			public const int sfchart_increase_label = 2131492907;
			
			public const int sfchart_low_label = 2131492908;
			
			public const int sfchart_open_label = 2131492909;
			
			public const int sfchart_others_label = 2131492910;
			
			public const int sfchart_total_label = 2131492911;
			
			public const int status_bar_notification_info_overflow = 2131492912;
			
			public const int w = 2131492913;
			
			public const int week = 2131492914;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
