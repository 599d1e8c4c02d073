using UnityEngine;

public class MyGameConstants
{
	public const string APP_NAME_DEFAULT = "Adivina Emoji";
	
	//////////////////////////////////////////////
	// Package Name
	//////////////////////////////////////////////
	public const string APP_BUNDLE_NAME = "com.dratavan.emojiquiz_es";
	
	//////////////////////////////////////////////
	// MY AD NETWORK SELECT RELATED CONSTANTS
	//////////////////////////////////////////////
	
	// MY AD NETWORK SELECT URL
	public const string AD_NETWORK_SELECT_URL = "http://dratavan.com/select_ad_network_v2.php";

	// MY IN-APP-AD RELATED CONSTANTS
	public const string IN_APP_AD_URL = "http://dratavan.com/in_app_ad.php";
	public const string IN_APP_AD_PLATFORM = "1";

	// INMOBI CONSTANTS
	public const string INMOBI_ID = "YOUR_INMOBI_ID";
	
	// ADMOB CONSTANTS
	public const string ADMOB_ID_BANNER_ANDROID = "YOUR_ADMOB_BANNER_UNIT_ID";
	public const string ADMOB_ID_INTERSTITIAL_ANDROID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	public const string ADMOB_TEST_DEVICE = "YOUR_ADMOB_TEST_DEVICE_ID";

	// Used to call Interstitial.  Do not set this number to less than 5, otherwise you might forced to use Interstitial after clicking 1 time
	public const int ADMOB_NUMBER_SCREENS_FOR_INTERSTITIAL = 45;

	// TAPJOY CONSTANTS
	public const string TAPJOY_APPID = "YOUR_TAPJOY_APP_ID";
	public const string TAPJOY_SECRETKEY = "YOUR_TAPJOY_SECRET_KEY";

	// ADCOLONY CONSTANTS
	public const string ADCOLONY_CLIENT_OPTIONS = "version:1.00,store:google";
	public const string ADCOLONY_APPID = "YOUR_ADCOLONY_APP_ID";
	public const string ADCOLONY_ZONEID = "YOUR_ADCOLONY_ZONE_ID";

	// VUNGLE CONSTANTS
	public const string VUNGLE_APP_ID = "com.dratavan.emojiquiz_es";
	
	// FLURRY CONSTANTS
	public const string FLURRY_APP_API_KEY = "YOUR_FLURRY_API_KEY";
	
	// My Own AdSpaces
	public const string FLURRY_ID_BANNER = "Adivina Emoji - Banner";
	public const string FLURRY_ID_INTERSTITIAL = "Adivina Emoji - Interstitial";
	public const string FLURRY_ID_VIDEO = "Adivina Emoji - Video";

	// Maximum number of videos a user can see.
	public const int MAX_VIDEO_PLAY_PER_DAY = 5;
	
	//////////////////////////////////////////////
	// IN-APP BILLING KEY
	//////////////////////////////////////////////
	public const string GOOGLE_PLAY_SECRET = 
		"YOUR_GOOGLE_PLAY_LICENSE_KEY";
	
	//////////////////////////////////////////////
	// COIN PACK SETTINGS.  These prices will be overridden by market prices.
	//////////////////////////////////////////////
	public static int COIN_PACK1_COIN_AMOUNT = 1000;
	public static int COIN_PACK2_COIN_AMOUNT = 2500;
	public static int COIN_PACK3_COIN_AMOUNT = 7500;
	public static int COIN_PACK4_COIN_AMOUNT = 20000;
	public static int COIN_PACK5_COIN_AMOUNT = 50000;
	public static string COIN_PACK1_DEFAULT_PRICE = "USD$0.99";
	public static string COIN_PACK2_DEFAULT_PRICE = "USD$1.99";
	public static string COIN_PACK3_DEFAULT_PRICE = "USD$4.99";
	public static string COIN_PACK4_DEFAULT_PRICE = "USD$9.99";
	public static string COIN_PACK5_DEFAULT_PRICE = "USD$19.99";
	
	//////////////////////////////////////////////
	// COIN PACK ITEM IDS
	//////////////////////////////////////////////
	public const string COIN_PACK1_ID = "coinpack1";
	public const string COIN_PACK2_ID = "coinpack2";
	public const string COIN_PACK3_ID = "coinpack3";
	public const string COIN_PACK4_ID = "coinpack4";
	public const string COIN_PACK5_ID = "coinpack5";
	
	//////////////////////////////////////////////
	// Database file names and connection string
	//////////////////////////////////////////////
	public static string FILE_QUESTION_NAME = "libquest.dll";
	public static string FILE_GAMESTATE_NAME = "libgamestate.dll";
	public static string FILE_HINT_NAME = "libhint.dll";
	public static string DB_CONNECTION_STRING_FILE_QUESTION;  
	public static string DB_CONNECTION_STRING_FILE_GAMESTATE; 
	public static string DB_CONNECTION_STRING_FILE_HINT; 
	
	//////////////////////////////////////////////
	// COIN BALANCE SETTING
	//////////////////////////////////////////////
	public const float INITIAL_QUESTION_SCALE = 3.0f;
	
	//////////////////////////////////////////////
	// COIN SETTINGS
	//////////////////////////////////////////////
	public const int COIN_FIRST_TIME = 1000;
	public const int COIN_FREE_PER_DAY = 30;
	public const int COIN_SOLVE_LEVEL = 50;
	public const int COIN_SOLVE_STAGE = 100;
	public const int COIN_SOLVE_CATEGORY = 100;
	public const int COIN_HINT_SHOW_LETTER = 200;
	public const int COIN_HINT_REMOVE_LETTER = 50;
	public const int COIN_HINT_SOLVE_QUESTION = 300;
	public const int COIN_FACEBOOK_APP_SHARE = 250;
	public const int COIN_FACEBOOK_LIKE_US = 250;
	public const int COIN_RATE_APP = 250;
	public const int COIN_ZOOM = 20;
	public const int COIN_WATCH_VIDEO = 30;
	
	// APP_MARKET_URL is used to visit store to rate app.
	// WEBSITE_URL is used to visit website's publisher's product.
	// FACEBOOK_URL is used to visit facebook.
	// COMPANY_NAME is used to show company name at a screen.
	public const string APP_MARKET_URL = "market://details?id=com.dratavan.emojiquiz_es";
	public const string APP_WEB_URL = "http://play.google.com/store/apps/details?id=com.dratavan.emojiquiz_es";
	public const string COMPANY_NAME = "DrataVan";
	public const string COMPANY_URL = "www.dratavan.com";
	public const string WEBSITE_URL = "market://search?q=pub:DrataVan";
	public const string FACEBOOK_PAGE_URL = "http://www.facebook.com/dratavan";
	public const string FACEBOOK_MARKET_URL = "fb://page/000000000000000";
	
	//////////////////////////////////////////////
	// SCREEN SETTINGS
	//////////////////////////////////////////////
	public const bool USE_CHOOSE_CATEGORY = false;
	public const bool USE_CHOOSE_STAGE = true;
	public const bool USE_CHOOSE_LEVEL = true;
	
	//////////////////////////////////////////////
	// IMAGE IN EACH LEVEL SETTING
	//////////////////////////////////////////////
	public const bool USE_IMAGE_IN_LEVEL_BUTTON = true;
	
	//////////////////////////////////////////////
	// MULTILANGUAGE SETTING
	//////////////////////////////////////////////
	public const bool ONLY_USE_DEFAULT_LANGUAGE = true;
	public const string DEFAULT_LANGUAGE = "Spanish";
	public const bool SUPPORT_KOREAN = false;
	
	// Available Languages List
	public static string[] AVAILABLE_LANGUAGES = {"English", "Spanish", "Korean"};
	// FONTS
	public static string FONT_TITLE_KOREAN = "Fonts/aHanuiM";
	public static string FONT_TITLE_LATIN = "Fonts/Cabin-Bold-TTF";
	public static string FONT_MESSAGE_LATIN = "Fonts/MICROSS";
	public static string FONT_MESSAGE_KOREAN = "Fonts/aHanuiL";
	public static string FONT_OTHER_LATIN = "Fonts/Broadway_latin";
	public static string FONT_OTHER_KOREAN = "Fonts/aHanuiM";
	public static float FONT_TITLE_KOREAN_Y_CHANGE = 0.03f;
	public static float FONT_MESSAGE_KOREAN_Y_CHANGE = 0.05f;
	public static float FONT_OTHER_KOREAN_Y_CHANGE = 0.03f;
	
	public static string GetCategoryName(int categoryId)
	{
		switch(categoryId)
		{
		case 1:
			return "Category1";
		case 2:
			return "Category2";
		case 3:
			return "Category3";
		default:
			return "No category";
		}
	}

	// Button Ids
	public const int PREFIX_ANSWER_ID = 1000;
	public const int PREFIX_OPTION_ID = 2000;
	public const int PREFIX_OPTION_BACK_ID = 3000;
	public const int PREFIX_ANSWER_BLANK_SPACE_ID = 4000;
	public const int PREFIX_STAGE_BUTTON_ID = 5000;
	public const int PREFIX_LEVEL_BUTTON_ID = 6000;
	public const int PREFIX_IP_APP_AD_ID = 7000;
}
