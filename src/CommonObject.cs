/*
 * Gathers texture helpers and the game's global settings. CommonObject loads textures from
 * Resources and builds grayscale or horizontally mirrored copies, leaving the source texture
 * unchanged. Constants holds layout values, puzzle and combat tuning, data file paths with their
 * encode keys, network and publisher settings, storage keys and sort keys. Members declared const
 * are fixed at compile time. The static fields are shared mutable state that other classes read,
 * and some write, at runtime, such as AUTODOWNLOAD, LANGUAGE and PUBLISHER.
 */
using System;
using UnityEngine;

public static class CommonObject
{
    /// <summary>
    /// Resources.Load takes a path under a Resources folder without extension. A missing asset
    /// gives null, which the cast passes through, while an asset of another type makes the cast
    /// throw.
    /// </summary>
    public static Texture2D getImage(string aName)
    {
        return (Texture2D)Resources.Load(aName);
    }

    public static Texture2D getGrayscaleImage(Texture2D aTexture)
    {

        // The source is copied by encoding it to PNG and decoding into a new texture, so the input
        // is never modified; EncodeToPNG needs the source texture to be readable.
        Texture2D clone1 = new Texture2D(aTexture.width, aTexture.height);
        clone1.LoadImage(aTexture.EncodeToPNG());
        var pixels = clone1.GetPixels();
        for (int i = 0; i < pixels.Length; i++)
        {
            // Color.grayscale gives one luminance value that is written to all three colour
            // channels, while alpha is kept so transparent areas stay transparent.
            float intensity = pixels[i].grayscale;
            pixels[i] = new Color(intensity, intensity, intensity, pixels[i].a);
        }
        clone1.SetPixels(pixels);
        clone1.Apply();
        return clone1;
    }

    public static Texture2D flipImageHorizontal(Texture2D aTexture)
    {
        Texture2D clone = new Texture2D(aTexture.width, aTexture.height);
        clone.LoadImage(aTexture.EncodeToPNG());

        // GetPixels returns a fresh array on each call, so pixels serves only as the read source
        // and pixelss receives the result; flipping inside one array would overwrite pixels before
        // they were read.
        var pixels = clone.GetPixels();
        var pixelss = clone.GetPixels();

        //reverse pixels
        for (int i = 0; i < pixels.Length; i++)
        {
            // Pixels are stored row by row, so i / width is the row and i % width the column, and
            // the source is the same row at the mirrored column. With width 4, i = 5 is row 1,
            // column 1, and reads index 4 + (3 - 1) = 6.
            int reversePixel = (clone.width - 1) - (i % clone.width) + (i / clone.width) * clone.width;
            pixelss[i] = pixels[reversePixel];
        }
        clone.SetPixels(pixelss);
        clone.Apply();
        return clone;
    }
}

public static class Constants
{
    //resolution
    public const int DESIGN_WIDTH = 320;
    /// <summary>
    /// DESIGN_WIDTH and DESIGN_HEIGHT are const and compiled into their callers, while the layout
    /// values that follow are static fields that can be reassigned at runtime.
    /// </summary>
    public const int DESIGN_HEIGHT = 480;

    //screen scale
    public static float SCREEN_SCALE = 1f;

    /// <summary>
    /// Gem grid, spirit frame and stage values come in width, x and y groups; being static floats,
    /// they start with these values and can be changed after startup.
    /// </summary>
    public static float GEMGRID_W = 627f;
    public static float SPIRITFRAME_W = 477f;
    public static float GEMGRID_X = -263f;
    public static float SPIRITFRAME_X = 350f;
    public static float GEMGRID_Y = -116f;
    public static float SPIRITFRAME_Y = -115f;
    public static float STAGE_L_W = 511f;
    public static float STAGE_R_W = 420f;
    public static float STAGE_L_X = -500f;
    public static float STAGE_R_X = 500f;
    /// <summary>
    /// GEM_SCALE and GEM_SPACE are ints, so arithmetic using only them stays integral unless
    /// combined with a float.
    /// </summary>
    public static int GEM_SCALE_X = 25;
    public static int GEM_SCALE_Y = 25;
    public static int GEM_SPACE_X = 10;
    public static int GEM_SPACE_Y = 10;
    public static float HEADPOS_X = 9999f;
    public static float HEADPOS_Y = 9999f;
    public static float GREEN_X = 9999f;
    public static float GREEN_Y = 9999f;
    public static float RED_X = 9999f;
    public static float RED_Y = 9999f;
    public static float BLUE_X = 9999f;
    public static float BLUE_Y = 9999f;
    public static float YELLOW_X = 9999f;
    public static float YELLOW_Y = 9999f;
    public static float PROJ_Z = -0.25f;

    //puzzle constants
    public static int PUZZLE_SEED = (int)DateTime.Now.Ticks;
    /// <summary>
    /// PUZZLE_SEED above is taken once, when Constants is first used, from DateTime.Now.Ticks cast
    /// to int. The cast keeps only the low 32 bits, so the seed differs between runs and may be
    /// negative. This grid is 10 columns by 5 rows, 50 cells.
    /// </summary>
    public const int PUZZLE_COLUMN = 10;
    public const int PUZZLE_ROW = 5;

    //gem constants
    public const int GEM_MAX_DEFROST_CLICK = 3;
    public const int GEM_MAX_DEFROST_COUNT = 4;
    public const int GEM_MAX_BURN_COUNT = 3;
    public const int GEM_MAX_DISABLE_COUNT = 10;
    public const int GEM_MAX_BLIND_COUNT = 3;
    public const int GEM_BASE_DAMAGE = 5;

    //swipe constants
    public const int VINE_SWIPE = 3;

    //spirit constants
    public const int SPIRIT_MAX_CHARGE = 25;
    public const int SPIRIT_ATTACK = 50;

    //action constants
    public const int CLICK_RESET_TIME = 3;

    //damage bar constatns
    public const float DMG_BAR_GROWTH = 0.2f; //multiplier growth per 10% damage. 5 times for 50%
    public const int DMG_BAR_MULT_CAP = 5; //damage bar multiplier cap


    //a. ENCODE AND DECODE MANAGEMENT
    public const string PATH_REF_DATA = "SHREFDATA.txt";
    /// <summary>
    /// PATH_REF_DATA is a bare file name that JsonFileController.checkContent tests at startup,
    /// while the dynamic data paths here sit under Assets/Data.
    /// </summary>
    public const string PATH_DYNAMIC_AREA = "Assets/Data/SHDynamicArea.txt";
    public const string PATH_DYNAMIC_AREA_QUEST = "Assets/Data/SHDynamicAreaQuest.txt";
    public const string PATH_DYNAMIC_CREATURE = "Assets/Data/SHDynamicCreature.txt";
    public const string PATH_DYNAMIC_MATERIAL = "Assets/Data/SHDynamicMaterial.txt";
    public const string PATH_DYNAMIC_MYSTERY_BOX = "Assets/Data/SHDynamicMysteryBox.txt";
    public const string PATH_DYNAMIC_POWER_UP = "Assets/Data/SHDynamicPowerUp.txt";
    public const string PATH_DYNAMIC_SPIRIT = "Assets/Data/SHDynamicSpirit.txt";
    public const string PATH_DYNAMIC_SUIT = "Assets/Data/SHDynamicSuit.txt";
    public const string PATH_DYNAMIC_MOUNT = "Assets/Data/SHDynamicMount.txt";
    public const string PATH_DYNAMIC_PET = "Assets/Data/SHDynamicPet.txt";

    /// <summary>
    /// Each ENCODE_KEY pairs by name with a path above, apart from ENCODE_KEY_PLAYER, which
    /// CommonAPI.Encrypt uses for the stored player ID.
    /// </summary>
    public const string ENCODE_KEY_PLAYER = "PLACEHOLDERKEY01";
    public const string ENCODE_KEY_REF_DATA = "PLACEHOLDERKEY02";
    public const string ENCODE_KEY_DYNAMIC_AREA = "PLACEHOLDERKEY03";
    public const string ENCODE_KEY_DYNAMIC_AREA_QUEST = "PLACEHOLDERKEY04";
    public const string ENCODE_KEY_DYNAMIC_CREATURE = "PLACEHOLDERKEY05";
    public const string ENCODE_KEY_DYNAMIC_MATERIAL = "PLACEHOLDERKEY06";
    public const string ENCODE_KEY_DYNAMIC_MYSTERY_BOX = "PLACEHOLDERKEY07";
    public const string ENCODE_KEY_DYNAMIC_POWER_UP = "PLACEHOLDERKEY08";
    public const string ENCODE_KEY_DYNAMIC_SPIRIT = "PLACEHOLDERKEY09";
    public const string ENCODE_KEY_DYNAMIC_SUIT = "PLACEHOLDERKEY10";
    public const string ENCODE_KEY_DYNAMIC_MOUNT = "PLACEHOLDERKEY11";
    public const string ENCODE_KEY_DYNAMIC_PET = "PLACEHOLDERKEY12";

    #region NETWORK MANAGEMENT
    public const string SERVER_URL_PUB = "http://pub.server.example/PublisherSMG/DarkEngineConnection.php";
    public const string SERVER_URL_DEV = "http://pub.server.example/Development/SOCIAL_200/DarkEngineConnection.php";
    public const string SERVER_URL_WELVONIX = "http://sea.game.example/SpiritHorizon/Android/DarkEngineConnection.php";
    public const string SERVER_URL_ARAB = "http://eu.game.example/SpiritHorizon/Android/DarkEngineConnection.php";
    public const string URL_WELVONIX = "http://www.publisher.example/gamification/auth/register/standard";

    /// <summary>
    /// AssetDownloadController.openTandCURL opens this address.
    /// </summary>
    public const string URL_TANDC = "http://sea.game.example/SpiritHorizon/Production/View/tos.html";
    public const string WELVONIX_NETWORKID = "19";
    public const string SALT = "<salt>";

    public static int PLAYER_BASE_HP = 2000;
    public const string DB_NAME = "SHDB.db";

    ///Application Name in Publisher Account
    public static bool SANDBOX = false;
    public const string APP_NAME = "SpiritHorizon";

    public const string GAME_ID = "SpiritHorizon";
    public const string GCM_BRINORA = "<gcm-sender-id>";
    public const string GCM_WELVONIX = "<gcm-sender-id>";
    public const string GOOGLEPLAY_KEY = "<google-play-public-key>";
    public const string GOOGLEPLAY_ARABKEY = "<google-play-public-key>";
    public const string PLATFORM = "ANDROID";
    public const string PURCHASE_STORE = "GOOGLE";
    public const string VERSION = "1.3.3";
    /// <summary>
    /// AUTODOWNLOAD starts true, and the startup screen sets it to true again when the local
    /// reference data file is blank.
    /// </summary>
    public static bool AUTODOWNLOAD = true;
    /// <summary>
    /// LANGUAGE decides whether announcement button text is upper-cased (English and Bahasa) and
    /// selects the prefix of the startup logo texture path.
    /// </summary>
    public static LanguageType LANGUAGE = LanguageType.kLanguageTypeEnglish;
    /// <summary>
    /// PUBLISHER is a mutable string; AssetDownloadController compares it by value to decide
    /// whether language selection comes before name input.
    /// </summary>
    public static string PUBLISHER = "WELVONIX";
    public static bool SYNC = true;
    public static bool ENCRYPTED = true;
    public static float TIMEOUT = 15.0f;

    #endregion

    //d. NETWORK MANAGEMENT
    public static int MAX_RECIPIENT = 20;

    //noti ID
    public static int MANANOTIFICATIONID = 1;

    //sharding award
    public static int SHARDSOCIAL_REWARD = 200;

    #region FB
    public const string clientId = "<client-id>";
    public const string applicationId = "<application-id>";
    public const string applicationKey = "<application-key>";
    public const string endUserId = "";
    public const string scenario = "reward";
    public const string exchangerID = "<exchanger-id>";

    public static int PLAYER_ID = -1;
    public static int FB_ID = -1;
    public static bool METAPSPRODUCTION = true;

    #endregion

    public static int MAX_POWERUPS = 2;
    public static int MAX_EQUIPMENT = 1;

    #region Game Data
    public static float TUTWAIT_DURATION = 2f;


    public static int MAX_POWERUP_GEM = 2; //max no of power ups that can be converted into power up gems per puzzle
    public static float GEM_DROP_DURATION = 0.08f;

    //a. GAME AREA MANAGEMENT
    //position of sprites in gameplay
    public static float PLAYER_START_X = -700;
    /// <summary>
    /// The start x of -700 lies 350 units left of PLAYER_X at -350.
    /// </summary>
    public static float PLAYER_X = -350;
    public static float PLAYER_Y = -10;

    public static float END_X = 400;

    //combo constants
    public static float COMBO_MULT_LIMIT = 2.0f;
    public static float COMBO_TIME = 2.0f;

    //common gameplay
    public static float ENEMY_OFFSCREEN = -700; //x coordinate where enemies will be destoryed
    public static float PROJ_RANGE = 1200;

    //Damage Render
    //SPIRIT NO MODIFIER DMG
    public static int SBASEDMG_COMMON = 10;
    /// <summary>
    /// Base spirit damage rises 10, 15, 20 from common to legend. The add-4 table (15, 20, 30) is
    /// higher at every tier and the add-8 table (5, 8, 10) lower.
    /// </summary>
    public static int SBASEDMG_EPIC = 15;
    public static int SBASEDMG_LEGEND = 20;

    //SPIRIT ADD 4 MODIFIER DMG
    public static int SADD4DMG_COMMON = 15;
    public static int SADD4DMG_EPIC = 20;
    public static int SADD4DMG_LEGEND = 30;

    //SPIRIT ADD 8 MODIFIER DMG
    public static int SADD8DMG_COMMON = 5;
    public static int SADD8DMG_EPIC = 8;
    public static int SADD8DMG_LEGEND = 10;

    //Gem Base Damage
    public static int NON_ELEM_BASEDMG = 10;
    /// <summary>
    /// NON_ELEM_BASEDMG (10) is a separate static field from the const GEM_BASE_DAMAGE (5) above;
    /// changing one does not affect the other.
    /// </summary>
    public static int BURN_BASEDMG = 10;

    //stage constants
    public static float STAGE_DELAY_TIME = 4f;
    public static float STAGE_END_DELAY_TIME = 4f;
    public static float RESULT_SCREEN_WAIT_TIME = 3f;

    //enemy constants
    public static int ENEMY_FPS = 12;
    public static float BOSS_DELAY_TIME = 2f;
    public static float DASH_DELAY_TIME = 3f;
    public static float AFTER_TASK_DELAY_TIME = 2f;
    public static float MINIONS_DELAY_TIME = 2f;

    //obstacle constants
    public static float OBSTACLE_SPAWN_X = 400;
    public static float OBSTACLE_SPAWN_Y = -200;

    //fail popup constants
    public static int CONTINUE_TRIES = 3;


    //game object size constants
    public static float GEM_SCALE = 2.3f;

    //background constants
    public static float FLOOR_SPEED = 500f;
    /// <summary>
    /// Speeds fall from 500 for the floor to 200 for the middle layer and 100 for the back, split
    /// into 2, 3 and 2 parts.
    /// </summary>
    public static int FLOOR_PARTS = 2;
    /// <summary>
    /// FLOOR_START evaluates to -1443, MIDBACK_START to -900 and BACK_START to -800, each computed
    /// once when Constants initializes.
    /// </summary>
    public static float FLOOR_START = -1063f + (-380f);
    public static float FLOOR_W = 960f;
    public static float FLOOR_H = 60f;
    public static float FLOOR_Y = 145f;
    public static float FLOOR_INT = 956f;

    public static float MIDBACK_SPEED = 200f;
    public static int MIDBACK_PARTS = 3;
    public static float MIDBACK_START = -600f + (-300f);
    public static float MIDBACK_W = 665f;
    public static float MIDBACK_H = 644f;
    public static float MIDBACK_Y = 145f;
    public static float MIDBACK_INT = 500f;

    public static float BACK_SPEED = 100f;
    public static int BACK_PARTS = 2;
    public static float BACK_START = -500f + (-300f);
    public static float BACK_W = 800f;
    /// <summary>
    /// BACK_H is written as the integer 569, which converts implicitly to float.
    /// </summary>
    public static float BACK_H = 569;
    public static float BACK_Y = 145f;
    public static float BACK_INT = 600f;

    public static float SKY_W = 1500f;
    public static float SKY_H = 643f;
    public static float SKY_X = 0f;
    public static float SKY_Y = 250f;


    public static float POWER_BALL_SIZE_RATIO = 1.2f;

    public static int MANA_PER_BATTLE = 1;

    /// <summary>
    /// MAX_POWERUPS, POWERUP_LIMIT and MAX_POWERUP_GEM all equal 2 but are separate fields, so
    /// changing one leaves the others as they are.
    /// </summary>
    public static int POWERUP_LIMIT = 2;

    //artworks
    public static int SPECIAL_ANIM_HEIGHT = 220;
    #endregion

    //e. TUTORIAL MANAGEMENT
    public static int SLOT_EARTH_ZEL = 5000;
    /// <summary>
    /// The SLOT_*_ZEL values rise from 5000 for earth to 15000 for water and 35000 for wind.
    /// </summary>
    public static int SLOT_WATER_ZEL = 15000;
    public static int SLOT_WIND_ZEL = 35000;
    public static int STAGE_UNLOCK = 20;

    //colors
    public static Color COLOR_FIRE    = new Color(1, 0.5f, 0f);
    /// <summary>
    /// Color with three arguments sets alpha to 1, so every element colour here is opaque;
    /// COLOR_NEUTRAL reuses Color.white.
    /// </summary>
    public static Color COLOR_WATER   = new Color(0.4f, 0.5f, 0.8f);
    public static Color COLOR_EARTH   = new Color(0.3f, 0.7f, 0.3f);
    public static Color COLOR_WIND    = new Color(1,0.75f,0.2f);
    public static Color COLOR_NEUTRAL = Color.white;
    public static Color COLOR_MIST    = new Color(0.4f, 0f, 1);

    public static bool GEN_POPUP_ACTIVE = false;
    //g. SHPreference Keys
    public static string AREA_KEY = "deec4ff19974f12ed781cb9a59064214";
    /// <summary>
    /// Every REF key in this group has a matching _SORTKEY entry below, and none of the non-REF
    /// keys such as SPIRIT_KEY or PLAYER_KEY has one.
    /// </summary>
    public static string SPIRIT_KEY = "ae4cccea87290717523772f7472e7f5e";
    public static string NOTIFICATION_KEY = "96d008db67fc0b5551a926842bbb6a71";
    public static string REFAREAQUEST_KEY = "39990a9c488575ccd93a2f1d74b7cdc3";
    public static string REFAREA_KEY = "a4202f1b711cea1580640bc5320b1307";
    public static string REFCREATURE_KEY = "effd64eacf7003d1f7e23beec0f0bf10";
    public static string REFBOSSSKILL_KEY = "414cf58662782d67f70fe25db90f4edc";
    public static string REFITEMMALL_KEY = "42778dc7263b0edbab0adfdce93f40da";
    public static string REFITEM_KEY = "c5ef69fed9555e79986034c01378b7c7";
    public static string REFMATERIAL_KEY = "c199211a75c64e0b4a45c110b002a2d0";
    public static string REFMYSTERYBOX_KEY = "3d48dd408ef31fd7a36dec953d3a4337";
    public static string AREAQUEST_KEY = "3539e6d08ec6b20312d1948794e855cd";
    public static string REFPOWERUP_KEY = "de33e56290996d4c9abeef8e637eaf6e";
    public static string REFRUNNINGTASK_KEY = "0a4597b28318e6932ffd6609d1429830";
    public static string REFSPIRIT_KEY = "88312a968b449def84ceeca1c51aa63b";
    public static string REFWAVE_KEY = "3b2eba3918e87ed86d6fe8664bd0f018";
    public static string REFSTORYDIALOGUE_KEY = "286bf319654942c4eb02a1a3dff948b6";
    public static string REFTIP_KEY = "be6504195d753563693d3edff2488b18";
    public static string REFGAMECONSTANT_KEY = "dd45a1bef0077e87e9569ae4edd7899a";
    public static string REFLEVELUP_KEY = "43816e2efe8fe24bf4faa5939b37abf2";
    public static string REFTEXT_KEY = "0144bb63e99a093a12546ac9102fe305";
    public static string CREATURE_KEY = "35a88e03e6699907873597f5549e0b7a";
    public static string DAILYTASK_KEY = "442c09cee796e2c543805a7bb9031ce3";
    public static string ITEM_KEY = "7d74f3b92b19da5e606d737d339a9679";
    public static string MATERIAL_KEY = "d92a8333dd3ccb895cc65f7455b71206";
    public static string MYSTERYBOX_KEY = "11a8b839ea5bc0a078a0c30f355eea99";
    public static string PLAYER_KEY = "636da1d35e805b00eae0fcd8333f9234";
    public static string POWERUP_KEY = "2808673935a9be95a8f295b932962bc3";
    public static string PLAYERSTATS_KEY = "d2034157f2875965ee6220021d09b4ed";
    public static string SPIRITSLOT_KEY = "3f3a36dd746e9845fa4615d0fd27cc11";
    public static string REFPET_KEY = "9ad1fe42130743b476a8e0036f4a59ee";
    public static string REFAVATARSUIT_KEY = "74c085338fdef367178ad0226cfd9b8f";
    public static string REFSUITSKILL_KEY = "30a3f3c32937db385abf47c4e4b9b5ad";
    public static string REFMOUNT_KEY = "b90e3dabdbfa0d9ddad40b2806e4717e";
    public static string AVATARSUIT_KEY = "f73a2776b2fddf0e914b5d579502b65f";
    public static string PET_KEY = "7c986af4cf8f6e55a1f846dc498ce91d";
    public static string MOUNT_KEY = "eace16d66cdd93ad876c620db7456077";
    //sortkeys
    public static string REFAREAQUEST_SORTKEY = "areaQuestRefID";
    public static string REFAREA_SORTKEY = "areaRefID";
    public static string REFSPIRIT_SORTKEY = "spiritRefID";
    public static string REFWAVE_SORTKEY = "waveRefID";
    public static string REFSTORYDIALOGUE_SORTKEY = "storyDialogueRefID";
    public static string REFTIP_SORTKEY = "tipRefID";
    /// <summary>
    /// Every other sort key value ends in RefID; this one alone is lookUpKey.
    /// </summary>
    public static string REFGAMECONSTANT_SORTKEY = "lookUpKey";
    public static string REFLEVELUP_SORTKEY = "levelRefID";
    public static string REFTEXT_SORTKEY = "textRefID";
    public static string REFCREATURE_SORTKEY = "creatureRefID";
    public static string REFBOSSSKILL_SORTKEY = "bossSkillRefID";
    public static string REFITEMMALL_SORTKEY = "itemMallRefID";
    public static string REFITEM_SORTKEY = "itemRefID";
    public static string REFMATERIAL_SORTKEY = "materialRefID";
    public static string REFMYSTERYBOX_SORTKEY = "mysteryBoxRefID";
    public static string REFPOWERUP_SORTKEY = "powerUpRefID";
    public static string REFRUNNINGTASK_SORTKEY = "runningTaskRefID";
    public static string REFPET_SORTKEY = "petRefID";
    public static string REFAVATARSUIT_SORTKEY = "avatarSuitRefID";
    public static string REFSUITSKILL_SORTKEY = "suitSkillRefID";
    public static string REFMOUNT_SORTKEY = "mountRefID";
}
