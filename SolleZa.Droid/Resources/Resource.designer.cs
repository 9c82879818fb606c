#pragma warning disable 1591
// Generated from the files under Resources (as Xamarin.Android keeps Resource.designer.cs).

namespace SolleZa.Droid
{
	public partial class Resource
	{
		public partial class Animation
		{
			public const int abc_grow_fade_in_from_bottom = 0x7f010000;
			public const int fade_in = 0x7f010001;
			public const int slide_down = 0x7f010002;
			public const int slide_up = 0x7f010003;
		}

		public partial class Array
		{
			public const int persons = 0x7f020000;
		}

		public partial class Drawable
		{
			public const int cancel = 0x7f060000;
			public const int flag_CNY = 0x7f060001;
			public const int flag_EUR = 0x7f060002;
			public const int flag_GBP = 0x7f060003;
			public const int flag_JPY = 0x7f060004;
			public const int flag_KRW = 0x7f060005;
			public const int flag_USD = 0x7f060006;
			public const int icon = 0x7f060007;
			public const int icon_close = 0x7f060008;
			public const int icon_setting = 0x7f060009;
			public const int icon_sms = 0x7f06000a;
			public const int instruction_1 = 0x7f06000b;
			public const int instruction_1_en = 0x7f06000c;
			public const int instruction_2 = 0x7f06000d;
			public const int instruction_2_en = 0x7f06000e;
			public const int instruction_3 = 0x7f06000f;
			public const int instruction_3_en = 0x7f060010;
			public const int paste_card_number_icon = 0x7f060011;
			public const int paste_number_icon = 0x7f060012;
		}

		public partial class Id
		{
			public const int EditTextPerson = 0x7f070000;
			public const int HorizontalScrollView = 0x7f070001;
			public const int ImageButtonOperatorDelete = 0x7f070002;
			public const int ImageButtonOperatorPositiveOrNegative = 0x7f070003;
			public const int LayoutTop = 0x7f070004;
			public const int LinearLayoutBottom = 0x7f070005;
			public const int MenuListItemFlagImageView = 0x7f070006;
			public const int MenuListItemNameLbl = 0x7f070007;
			public const int MenuListItemRateLbl = 0x7f070008;
			public const int MenuListItemShareButton = 0x7f070009;
			public const int MenuListItemValueLbl = 0x7f07000a;
			public const int RelativeLayoutNbbang = 0x7f07000b;
			public const int SmsListItemAddressTxt = 0x7f07000c;
			public const int SmsListItemBodyTxt = 0x7f07000d;
			public const int SmsListItemDateTxt = 0x7f07000e;
			public const int TextViewCalculatedProcess = 0x7f07000f;
			public const int TextViewCalculatedResult = 0x7f070010;
			public const int TextViewCalculatedResultLetter = 0x7f070011;
			public const int TextViewNumber0 = 0x7f070012;
			public const int TextViewNumber1 = 0x7f070013;
			public const int TextViewNumber2 = 0x7f070014;
			public const int TextViewNumber3 = 0x7f070015;
			public const int TextViewNumber4 = 0x7f070016;
			public const int TextViewNumber5 = 0x7f070017;
			public const int TextViewNumber6 = 0x7f070018;
			public const int TextViewNumber7 = 0x7f070019;
			public const int TextViewNumber8 = 0x7f07001a;
			public const int TextViewNumber9 = 0x7f07001b;
			public const int TextViewOperatorAllClear = 0x7f07001c;
			public const int TextViewOperatorBlank = 0x7f07001d;
			public const int TextViewOperatorDeleteAll = 0x7f07001e;
			public const int TextViewOperatorDivision = 0x7f07001f;
			public const int TextViewOperatorDoubleZero = 0x7f070020;
			public const int TextViewOperatorEqual = 0x7f070021;
			public const int TextViewOperatorMinus = 0x7f070022;
			public const int TextViewOperatorMultifly = 0x7f070023;
			public const int TextViewOperatorPlus = 0x7f070024;
			public const int TextViewOperatorShare = 0x7f070025;
			public const int accountNumberEditText = 0x7f070026;
			public const int bankingNameEditText = 0x7f070027;
			public const int cancelImageButton = 0x7f070028;
			public const int copy = 0x7f070029;
			public const int currency_spinner = 0x7f07002a;
			public const int currency_tv = 0x7f07002b;
			public const int donationButton = 0x7f07002c;
			public const int donation_once_1900 = 0x7f07002d;
			public const int donation_once_29000 = 0x7f07002e;
			public const int donation_once_3900 = 0x7f07002f;
			public const int donation_once_4900 = 0x7f070030;
			public const int donation_once_49000 = 0x7f070031;
			public const int donation_once_9900 = 0x7f070032;
			public const int donation_once_99000 = 0x7f070033;
			public const int flag_iv = 0x7f070034;
			public const int frgMain = 0x7f070035;
			public const int headerView = 0x7f070036;
			public const int historyListView = 0x7f070037;
			public const int historyPlaceholder = 0x7f070038;
			public const int image = 0x7f070039;
			public const int instructionsButton = 0x7f07003a;
			public const int ivFlag = 0x7f07003b;
			public const int listView = 0x7f07003c;
			public const int llAdsView = 0x7f07003d;
			public const int pager = 0x7f07003e;
			public const int placeholderTextView = 0x7f07003f;
			public const int realtabcontent = 0x7f070040;
			public const int removeAdsButton = 0x7f070041;
			public const int scrollViewMenu = 0x7f070042;
			public const int skipCountContainer = 0x7f070043;
			public const int skipCountSpinner = 0x7f070044;
			public const int sv_right_menu = 0x7f070045;
			public const int textViewExpression = 0x7f070046;
			public const int textViewResult = 0x7f070047;
			public const int tvName = 0x7f070048;
			public const int useZeroSkipSwitch = 0x7f070049;
			public const int viewpager_indicator = 0x7f07004a;
		}

		public partial class Layout
		{
			public const int HistoryListItem = 0x7f090000;
			public const int IapView = 0x7f090001;
			public const int InstructionsLayout = 0x7f090002;
			public const int MainFragmentView = 0x7f090003;
			public const int MenuListItem = 0x7f090004;
			public const int NbbangView = 0x7f090005;
			public const int SmsListItem = 0x7f090006;
			public const int SmsMsgsView = 0x7f090007;
			public const int Tabbar = 0x7f090008;
			public const int Toolbar = 0x7f090009;
			public const int activity_main = 0x7f09000a;
			public const int content_donation_dialog = 0x7f09000b;
			public const int layout_currency_menu_header = 0x7f09000c;
			public const int layout_currency_menu_list = 0x7f09000d;
			public const int layout_tabs = 0x7f09000e;
			public const int platform_currency_ui_input_small_item = 0x7f09000f;
			public const int residemenu = 0x7f090010;
			public const int simple_image = 0x7f090011;
			public const int support_simple_spinner_dropdown_item = 0x7f090012;
		}

		public partial class Menu
		{
			public const int sms_menu = 0x7f0a0000;
		}

		public partial class Raw
		{
			public const int button_click = 0x7f0c0000;
			public const int button_delete = 0x7f0c0001;
			public const int button_equal = 0x7f0c0002;
			public const int button_nbbang = 0x7f0c0003;
			public const int button_share = 0x7f0c0004;
		}

		public partial class String
		{
			public const int ApplicationName = 0x7f0d0000;
			public const int Donation = 0x7f0d0001;
			public const int RemoveAds = 0x7f0d0002;
			public const int ShowInstructions = 0x7f0d0003;
		}

		public partial class Style
		{
			public const int CustomActionBarTheme = 0x7f0e0000;
			public const int Key = 0x7f0e0001;
			public const int KeyRow = 0x7f0e0002;
			public const int MainTheme = 0x7f0e0003;
			public const int MyBaseTheme = 0x7f0e0004;
			public const int MyTheme_NoTitle = 0x7f0e0005;
			public const int ToolTipLayoutCustomStyle = 0x7f0e0006;
		}
	}
}
#pragma warning restore 1591
