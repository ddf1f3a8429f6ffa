/*
 * Holds process-wide game data and helpers as static members: per-book theme tables of hex colour
 * strings, player colours, chapter names, level counts, and button-press tweens. setCurrentTheme
 * copies the current book's entries, chosen by PlayerPrefManager.getCurrentBookInt, into the
 * currentTheme fields. getCurrentThemeColorWithName fills those fields on first use, then turns a
 * named hex string into a Color through HexToColor. ThemeColors, elementColor, chapterName and
 * levelsCount are indexed by book and each holds eight entries, so their order must stay aligned.
 * The button helpers play the tap sound through SoundManager and return a DOTween Sequence that
 * the caller may chain further or ignore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DataManager : MonoBehaviour
{
	/// <summary>
	/// Static, so the count is shared by every scene and instance and lasts until the script domain
	/// reloads, not per MonoBehaviour.
	/// </summary>
	public static int playedLevelCountThisSession = 0;
	/// <summary>
	/// A default-constructed DateTime is DateTime.MinValue, so any elapsed-time check against it
	/// treats the timer as long expired until code assigns a real time.
	/// </summary>
	public static DateTime adTimer = new DateTime();
	public static float textWidth = 400;
	public static string shaderName = "Kirnu/Marvelous/Transparent";

	public static int transitionToHomeType = 0;
	public static bool splashScreenShown = false;

	public static int hintCount = 2;
	public static float disableModeOpacity = 0.05f;

	/// <summary>
	/// Parallel to levelsCount: entry i names the book whose level count is levelsCount[i], so both
	/// arrays must keep the same length and order.
	/// </summary>
	public static string[] chapterName = { "Learn to Stack",
		"Flip It", "Jump Up", "The Partitioner", "Do Swap", "God Tile", "Interchange Arena", "Journey Ends" };
	/// <summary>
	/// Read by getCurrentLevelNumber to offset level numbers; the eight counts sum to 96 levels in
	/// all.
	/// </summary>
	public static int[] levelsCount = { 10, 15, 10, 12, 13, 12, 11, 13 };

	public static Color disableGray = new Color (0.01f, 0.15f, 0.19f, 0.8f);
	public static Color disableGray1 = new Color (0.2784314f, 0.30588236f, 0.3372549f, 0.5f);

	public static Color levelSelectionGray = new Color (0.9254902f, 0.92941177f, 0.93333334f, 1);

	public static Color titleColor = new Color (0.53333336f, 0.53333336f, 0.53333336f, 1f);
	/// <summary>
	/// Null until setCurrentTheme runs; getCurrentThemeColorWithName fills it lazily, but it is not
	/// refreshed on its own when the current book changes.
	/// </summary>
	public static Dictionary<string,string> currentTheme;
	public static Dictionary<PlayerType,List<Color>> currentThemePlayers;
	public static List<List<string>> currentThemeElementColors;

	/// <summary>
	/// Caches the current book's entries so lookups need no index; call it again after the book
	/// changes, or the cached tables still point at the previous book.
	/// </summary>
	public static void setCurrentTheme()
	{
		// The book index from PlayerPrefManager must lie in 0..7, the range of both ThemeColors
		// and elementColor, or the list indexer throws ArgumentOutOfRangeException.
		currentTheme = ThemeColors [PlayerPrefManager.getCurrentBookInt ()];

		// playerThemeData holds a single entry, so the player colours are the same whatever book
		// is current.
		currentThemePlayers = playerThemeData [0];
		currentThemeElementColors = elementColor [PlayerPrefManager.getCurrentBookInt ()];
		
	}

	/// <summary>
	/// Four sign pairs in clockwise order with y up (top-right, bottom-right, bottom-left,
	/// top-left); neighbouring entries differ in exactly one sign.
	/// </summary>
	public static Vector2[] titlelineTurnVectors = new Vector2 [4] {
		new Vector2(1,1),
		new Vector2(1,-1),
		new Vector2(-1,-1),
		new Vector2(-1,1) 
	};

	/// <summary>
	/// Looks up a named colour in the cached theme; a name the current theme lacks throws
	/// KeyNotFoundException, because the key sets differ from theme to theme.
	/// </summary>
	public static Color getCurrentThemeColorWithName(string colorName)
	{
		// Lazy fill: without this, the first lookup before any setCurrentTheme call would
		// dereference a null dictionary.
		if (currentTheme == null) {
			setCurrentTheme ();
		}
		return HexToColor (currentTheme [colorName]);
	}

	/// <summary>
	/// Reads ThemeColors directly, bypassing the cached currentTheme, so it works for any book
	/// index in 0..7 without changing the current theme.
	/// </summary>
	public static Color getThemeColor(int index, string colorName)
	{
		return HexToColor (ThemeColors [index] [colorName]);
	}

	/// <summary>
	/// The number shown on a level of a book: the level's own number, counted on from the levels
	/// of the books before it.
	/// </summary>
	public static int getCurrentLevelNumber(int bookIndex, string levelName)
	{
		// int.Parse throws FormatException if levelName is not a plain integer. Example: bookIndex
		// 2 and levelName "3" give 3 + 10 + 15 = 28.
		int number = int.Parse (levelName);
		// Adds the counts of every earlier book only; bookIndex 0 returns the parsed number
		// unchanged, and an index past 8 throws IndexOutOfRangeException.
		for (int i = 0; i < bookIndex; i++) {
			number += levelsCount [i];
		}
		return number;
	}

	/// <summary>
	/// Indexed as [book][group][shade]: eight books, each of six groups of six hex strings. The
	/// strings carry no leading '#', which HexToColor needs, since it reads fixed character
	/// positions 0 to 5.
	/// </summary>
	public static List<List<List<string>>> elementColor = new List<List<List<string>>> ()
	{
		new List<List<string>> ()
		{ 
			new List<string>()
			{
				"ff3366",
				"35234b",
				"a02b5c",
				"5b2352",
				"60355B",
				"d73061",
			} ,
			new List<string>()
			{
				"17d9bb",
				"2f465d",
				"488c92",
				"2f465d",
				"2f465d",
				"1ac5ab",
			} ,
			new List<string>()
			{
				"ffa033",
				"422e3b",
				"9b6142",
				"a16736",
				"a16736",
				"c77e35",
			} ,
			new List<string>()
			{
				"ff6e3b",
				"403a46",
				"ca583c",
				"ff6e3b",
				"3e3937",
				"ff6e3b",
			} ,
			new List<string>()
			{
				"17c0d9",
				"2d214e",
				"1abad2",
				"2d214e",
				"283c62",
				"17c0d9",
			} ,
			new List<string>()
			{
				"ff5cfd",
				"68237b",
				"c44bca",
				"68237b",
				"7b288c",
				"ff5cfd",
			} ,
		},
		new List<List<string>> ()
		{ 
			new List<string>()
			{
				"ff3366",
				"212D49",
				"9c335c",
				"212D49",
				"964D5B",
				"c8335f",
			} ,
			new List<string>()
			{
				"17d9bb",
				"073248",
				"347462",
				"073248",
				"073248",
				"17d9bb",
			} ,
			new List<string>()
			{
				"ffa033",
				"2b3639",
				"83693f",
				"2b3639",
				"2b3639",
				"d58b34",
			} ,
			new List<string>()
			{
				"ff6e3b",
				"403a44",
				"c15f3f",
				"ff6e3b",
				"3e3937",
				"ff6e3b",
			} ,
			new List<string>()
			{
				"17c0d9",
				"0f314c",
				"17c0d9",
				"0f314c",
				"0a475f",
				"17c0d9",
			} ,
			new List<string>()
			{
				"ff5cfd",
				"433379",
				"b550c9",
				"433379",
				"5b338a",
				"ff5cfd",
			} ,
		},
		new List<List<string>> ()
		{ 
			new List<string>()
			{
				"ff3366",
				"313131",
				"a4364e",
				"313131",
				"65393c",
				"d2345a",
			} ,
			new List<string>()
			{
				"17d9bb",
				"1c5446",
				"347462",
				"1c5446",
				"1d5546",
				"1ac5ab",
			} ,
			new List<string>()
			{
				"17c0d9",
				"20393a",
				"277480",
				"20393a",
				"387A96",
				"17c0d9",
			} ,
			new List<string>()
			{
				"ff6e3b",
				"403a28",
				"c45f35",
				"403a28",
				"3e3937",
				"ff6e3b",
			} ,
			new List<string>()
			{
				"ffa033",
				"2B331A",
				"8e6e2e",
				"2B331A",
				"5C6B3B",
				"d78c31",
			} ,
			new List<string>()
			{
				"ff5cfd",
				"533c5d",
				"b652ba",
				"533c5d",
				"693971",
				"ff5cfd",
			} ,
		},
		new List<List<string>> ()
		{ 
			new List<string>()
			{
				"ff3366",
				"2D2729",
				"852E44",
				"2D2729",
				"723141",
				"d5325b",
			} ,
			new List<string>()
			{
				"17d9bb",
				"2F3838",
				"347462",
				"2F3838",
				"4D726E",
				"17d9bb",
			} ,
			new List<string>()
			{
				"17c0d9",
				"2D3338",
				"277480",
				"2D3338",
				"22444a",
				"17c0d9",
			} ,
			new List<string>()
			{
				"ff6e3b",
				"403a2d",
				"c75b35",
				"403a2d",
				"3e3937",
				"ff6e3b",
			} ,
			new List<string>()
			{
				"ffa033",
				"3c3329",
				"966731",
				"3c3329",
				"3e352b",
				"c58030",
			} ,
			new List<string>()
			{
				"ff5cfd",
				"623162",
				"c14fc0",
				"623162",
				"763176",
				"ff5cfd",
			} ,
		},
		new List<List<string>> ()
		{ 
			new List<string>()
			{
				"ff3366",
				"3e2b1b",
				"96283C",
				"632c1b",
				"7f2d32",
				"d83257",
			} ,
			new List<string>()
			{
				"17d9bb",
				"312E29",
				"347462",
				"312E29",
				"43745A",
				"17d9bb",
			} ,
			new List<string>()
			{
				"17c0d9",
				"2D3130",
				"277480",
				"2D3130",
				"31767C",
				"17c0d9",
			} ,
			new List<string>()
			{
				"ff6e3b",
				"3E281C",
				"8B3F23",
				"3E281C",
				"3e3937",
				"ff6e3b",
			} ,
			new List<string>()
			{
				"ffa033",
				"473322",
				"9f6628",
				"473322",
				"473322",
				"c77f2e",
			} ,
			new List<string>()
			{
				"ff5cfd",
				"623162",
				"c14fc0",
				"623162",
				"763176",
				"ff5cfd",
			} ,
		},
		new List<List<string>> ()
		{ 
			new List<string>()
			{
				"ff3366",
				"31301B",
				"b23747",
				"31301B",
				"7c3931",
				"d73457",
			} ,
			new List<string>()
			{
				"17d9bb",
				"393819",
				"347462",
				"393819",
				"31543a",
				"17d9bb",
			} ,
			new List<string>()
			{
				"17c0d9",
				"2f3733",
				"277480",
				"2f3733",
				"2b4c3e",
				"17c0d9",
			} ,
			new List<string>()
			{
				"ff6e3b",
				"363115",
				"964E2F",
				"363115",
				"3e3937",
				"ff6e3b",
			} ,
			new List<string>()
			{
				"ffa033",
				"443921",
				"9d6c27",
				"443921",
				"443921",
				"c7822e",
			} ,
			new List<string>()
			{
				"ff5cfd",
				"6b3a51",
				"c552b9",
				"6b3a51",
				"7e3868",
				"ff5cfd",
			} ,
		},
		new List<List<string>> ()
		{ 
			new List<string>()
			{
				"ffa033",
				"492B2B",
				"8B4C1A",
				"492B2B",
				"452c24",
				"c87d2f",
			} ,
			new List<string>()
			{
				"17d9bb",
				"3e1f24",
				"347462",
				"3e1f24",
				"363f3e",
				"17d9bb",
			} ,
			new List<string>()
			{
				"ff5cfd",
				"6f1e58",
				"c54abb",
				"6f1e58",
				"83256e",
				"ff5cfd",
			} ,
			new List<string>()
			{
				"17c0d9",
				"2D292F",
				"277480",
				"2D292F",
				"2e3944",
				"17c0d9",
			} ,
			new List<string>()
			{
				"ff3366",
				"3e1f25",
				"b42b4c",
				"621f25",
				"7f2539",
				"d42f57",
			} ,
			new List<string>()
			{
				"ff6e3b",
				"403a22",
				"ce5934",
				"403a22",
				"3e3937",
				"ff6e3b",
			} ,
		},
		new List<List<string>> ()
		{ 
			new List<string>()
			{
				"ff3366",
				"2A2B49",
				"a62f5c",
				"2A2B49",
				"682c55",
				"d23160",
			} ,
			new List<string>()
			{
				"ff5cfd",
				"2E2B51",
				"863C8E",
				"2E2B51",
				"704F7E",
				"ff5cfd",
			} ,
			new List<string>()
			{
				"17c0d9",
				"1C3047",
				"246576",
				"1C3047",
				"1b415f",
				"17c0d9",
			} ,
			new List<string>()
			{
				"ff6e3b",
				"2C2B3C",
				"874736",
				"2C2B3C",
				"3e3937",
				"ff6e3b",
			} ,
			new List<string>()
			{
				"ffa033",
				"373137",
				"90633d",
				"373137",
				"373137",
				"c37f34",
			} ,
			new List<string>()
			{
				"17d9bb",
				"202947",
				"347462",
				"202947",
				"204b5a",
				"17d9bb",
			} ,
		},
	};

	/// <summary>
	/// One dictionary per book, in book order, mapping a colour name to a six-digit hex string. Key
	/// sets are not identical: the endPortalTrigger keys appear only at indices 1, 2 and 5, and the
	/// GodTail keys only at 5, 6 and 7, so a name must exist in the theme it is read from.
	/// </summary>
	public static List<Dictionary<string,string>> ThemeColors = new List<Dictionary<string, string>>
	{
		new Dictionary<string,string>()
		{   
			{"title_image","68517B"},
			{"title_image1","6E5780"},
			{"title_image2","766088"},
			{"title_image3","7C668D"},
			{"and","B0A3BB"},
			{"home_buttons","887695"},
			{"levelUnlockedBG","9572C1"},
			{"levelUnlockedText", "9572C1"},
			{"levelLockedBG", "CDC9D0"},
			{"levelLockedText", "D5D2D8"},
			{"currentLevelBG", "ffffff"},
			{"currentLevelText", "ffffff"},
			{"loadingBG", "160C24"},
			{"loadingText1", "473063"},
			{"loadingText2", "8057B6"},
			{"game_gredient", "0d001a"},
			{"game_bg", "25133d"},
			{"game_placeholder", "291542"},
			{"game_tile", "382352"},
			{"game_buttons", "50405c"},
			{"levels_count_bg", "180c22"},
			{"element_disable", "4f405b"},
			{"gameGlow", "ffffff"},

			{"endPortalBg","8057B6"},
			{"endPortalParticle1","EECFFD"},
			{"endPortalParticle2","00ffff"},
			{"boxParticleBg","211335"},
			{"boxParticleLine","966CCE"},


			{"ElementDisableBg","5e5e5e"},
			{"ElementDisableText","585858"},
			{"ElementDisableBorder","6a6a6a"},

			{"EndTriggerBg","6a6a6a"},
			{"EndTriggerBorder","6a6a6a"},
			{"EndTriggerPattan","6a6a6a"},
			{"EndTriggerText","6a6a6a"},
		},
		new Dictionary<string,string>()
		{   
			{"title_image","2c5478"},
			{"title_image1","355c7e"},
			{"title_image2","446786"},
			{"title_image3","51708c"},
			{"and","97a9ba"},
			{"home_buttons","597893"},
			{"levelUnlockedBG","1985A8"},
			{"levelUnlockedText", "1985A8"},
			{"levelLockedBG", "c8cfd4"},
			{"levelLockedText", "d5dbdf"},
			{"currentLevelBG", "ffffff"},
			{"currentLevelText", "ffffff"},
			{"loadingBG", "001627"},
			{"loadingText1", "063D60"},
			{"loadingText2", "0472B6"},
			{"game_gredient", "01233f"},
			{"game_bg", "00213b"},
			{"game_placeholder", "01233f"},
			{"game_tile", "07334f"},
			{"game_buttons", "33495d"},
			{"levels_count_bg", "041320"},
			{"element_disable", "1c3144"},
			{"gameGlow", "ffffff"},

			{"endPortalBg","0472B6"},
			{"endPortalParticle1","52E4FF"},
			{"endPortalParticle2","ffffff"},
			{"endPortalTriggerBorder","4482A9"},
			{"endPortalTriggerBg","194D6D"},
			{"endPortalTriggerPartten","44728D"},
			{"endPortalTriggerText","76BAE5"},

			{"boxParticleBg","001C33"},
			{"boxParticleLine","257AAE"},

			{"ElementDisableBg","17384C"},
			{"ElementDisableText","506674"},
			{"ElementDisableBorder","4f6371"},


			{"EndTriggerBg","154463"},
			{"EndTriggerBorder","6C8B9E"},
			{"EndTriggerPattan","3A586B"},
			{"EndTriggerText","90A8B9"},
		},
		new Dictionary<string,string>()
		{   
			{"title_image","286156"},
			{"title_image1","2e675c"},
			{"title_image2","3b6f65"},
			{"title_image3","43746a"},
			{"and","8eaca6"},
			{"home_buttons","548279"},
			{"levelUnlockedBG","5A9C79"},
			{"levelUnlockedText", "5A9C79"},
			{"levelLockedBG", "c4cdcc"},
			{"levelLockedText", "d2dad9"},
			{"currentLevelBG", "ffffff"},
			{"currentLevelText", "ffffff"},
			{"loadingBG", "071C10"},
			{"loadingText1", "12452E"},
			{"loadingText2", "227E6B"},
			{"game_gredient", "001007"},
			{"game_bg", "0a2717"},
			{"game_placeholder", "0d2b1b"},
			{"game_tile", "1c3c2b"},
			{"game_buttons", "325450"},
			{"levels_count_bg", "05201D"},
			{"element_disable", "243e3b"},
			{"gameGlow", "59595A"},


			{"endPortalBg","227E6B"},
			{"endPortalParticle1","7CFFD6"},
			{"endPortalParticle2","ffffff"},
			{"endPortalTriggerBorder","328171"},
			{"endPortalTriggerBg","26513F"},
			{"endPortalTriggerPartten","417467"},
			{"endPortalTriggerText","56C7AF"},


			{"boxParticleBg","082013"},
			{"boxParticleLine","59A37D"},
			

			{"ElementDisableBg","263d30"},
			{"ElementDisableText","5a6a61"},
			{"ElementDisableBorder","5a6a62"},

			{"EndTriggerBg","265244"},
			{"EndTriggerBorder","557E6E"},
			{"EndTriggerPattan","31564A"},
			{"EndTriggerText","A3BCAF"},
		},
		new Dictionary<string,string>()
		{   
			
			{"title_image","2b2b2b"},
			{"title_image1","353535"},
			{"title_image2","3d3d3d"},
			{"title_image3","464646"},
			{"and","909090"},
			{"home_buttons","666666"},
			{"levelUnlockedBG","000000"},
			{"levelUnlockedText", "7A7A7A"},
			{"levelLockedBG", "cccccc"},
			{"levelLockedText", "d6d6d6"},
			{"currentLevelBG", "ffffff"},
			{"currentLevelText", "ffffff"},
			{"loadingBG", "191B1C"},
			{"loadingText1", "404244"},
			{"loadingText2", "737474"},
			{"game_gredient", "000000"},
			{"game_bg", "1e1f20"},
			{"game_placeholder", "202122"},
			{"game_tile", "313233"},
			{"game_buttons", "383838"},
			{"levels_count_bg", "010101"},
			{"element_disable", "1d1d1d"},
			{"gameGlow", "ffffff"},

			{"endPortalBg","737474"},
			{"endPortalParticle1","D8DBDB"},
			{"endPortalParticle2","ffffff"},


			{"boxParticleBg","161717"},
			{"boxParticleLine","808080"},


			{"ElementDisableBg","343535"},
			{"ElementDisableText","646465"},
			{"ElementDisableBorder","646465"},

			{"EndTriggerBg","6a6a6a"},
			{"EndTriggerBorder","808283"},
			{"EndTriggerPattan","4A4C4F"},
			{"EndTriggerText","ACADAE"},


		},
		new Dictionary<string,string>()
		{   
			{"title_image","623b30"},
			{"title_image1","6b4236"},
			{"title_image2","71473a"},
			{"title_image3","794e41"},
			{"and","af958d"},
			{"home_buttons","8d6d63"},
			{"levelUnlockedBG","81624C"},
			{"levelUnlockedText", "81624C"},
			{"levelLockedBG", "cac6c2"},
			{"levelLockedText", "d9d5d2"},
			{"currentLevelBG", "ffffff"},
			{"currentLevelText", "ffffff"},
			{"loadingBG", "1E130C"},
			{"loadingText1", "5C3A23"},
			{"loadingText2", "985B34"},
			{"game_gredient", "170900"},
			{"game_bg", "2e1a0c"},
			{"game_placeholder", "311e11"},
			{"game_tile", "432b1b"},
			{"game_buttons", "514133"},
			{"levels_count_bg", "1f1004"},
			{"element_disable", "462f1e"},
			{"gameGlow", "ffffff"},

			{"endPortalBg","985B34"},
			{"endPortalParticle1","FFDAB8"},
			{"endPortalParticle2","ffffff"},


			{"boxParticleBg","241307"},
			{"boxParticleLine","9F6D32"},


			{"ElementDisableBg","413025"},
			{"ElementDisableText","6d615a"},
			{"ElementDisableBorder","6d625a"},

			{"EndTriggerBg","6a6a6a"},
			{"EndTriggerBorder","6a6a6a"},
			{"EndTriggerPattan","6a6a6a"},
			{"EndTriggerText","6a6a6a"},
		},
		new Dictionary<string,string>()
		{   
			{"title_image","6e3158"},
			{"title_image1","75355f"},
			{"title_image2","7c3d66"},
			{"title_image3","84446d"},
			{"and","b58fa7"},
			{"home_buttons","8c597b"},
			{"levelUnlockedBG","878454"},
			{"levelUnlockedText", "878454"},
			{"levelLockedBG", "d0c8ce"},
			{"levelLockedText", "ddd7dc"},
			{"currentLevelBG", "ffffff"},
			{"currentLevelText", "ffffff"},
			{"loadingBG", "171505"},
			{"loadingText1", "444114"},
			{"loadingText2", "7C7237"},
			{"game_gredient", "0c0b02"},
			{"game_bg", "282609"},
			{"game_placeholder", "2b290d"},
			{"game_tile", "3c3a1b"},
			{"game_buttons", "603d57"},
			{"levels_count_bg", "1d0818"},
			{"element_disable", "45223c"},
			{"gameGlow", "ffffff"},

			{"endPortalBg","7C7237"},
			{"endPortalParticle1","FFFD98"},
			{"endPortalParticle2","ffffff"},
			{"endPortalTriggerBorder","929155"},
			{"endPortalTriggerBg","545328"},
			{"endPortalTriggerPartten","7E7D51"},
			{"endPortalTriggerText","BFBE6B"},

			{"boxParticleBg","222006"},
			{"boxParticleLine","807C34"},


			{"ElementDisableBg","3d3b24"},
			{"ElementDisableText","6a695a"},
			{"ElementDisableBorder","6a695a"},

			{"EndTriggerBg","44432D"},
			{"EndTriggerBorder","838278"},
			{"EndTriggerPattan","56564D"},
			{"EndTriggerText","E0E0DA"},

			{"GodTailBg","3A3929"},
			{"GodTailBorder","838278"},
			{"GodTailText","E0E0DA"},

		},
		new Dictionary<string,string>()
		{   
			{"title_image","2c5478"},
			{"title_image1","355c7e"},
			{"title_image2","446786"},
			{"title_image3","51708c"},
			{"and","97a9ba"},
			{"home_buttons","597893"},
			{"levelUnlockedBG","BD384D"},
			{"levelUnlockedText", "BD384D"},
			{"levelLockedBG", "c8cfd4"},
			{"levelLockedText", "d5dbdf"},
			{"currentLevelBG", "ffffff"},
			{"currentLevelText", "ffffff"},
			{"loadingBG", "200E10"},
			{"loadingText1", "672C36"},
			{"loadingText2", "C56072"},
			{"game_gredient", "140205"},
			{"game_bg", "33161a"},
			{"game_placeholder", "38181E"},
			{"game_tile", "4e232a"},
			{"game_buttons", "33495d"},
			{"levels_count_bg", "041320"},
			{"element_disable", "1c3144"},
			{"gameGlow", "ffffff"},

			{"endPortalBg","C56072"},
			{"endPortalParticle1","FFECF0"},
			{"endPortalParticle2","ffffff"},

			{"boxParticleBg","291417"},
			{"boxParticleLine","A1515C"},


			{"ElementDisableBg","41262b"},
			{"ElementDisableText","6d5b5e"},
			{"ElementDisableBorder","6c5b5e"},

			{"EndTriggerBg","6a6a6a"},
			{"EndTriggerBorder","6a6a6a"},
			{"EndTriggerPattan","6a6a6a"},
			{"EndTriggerText","6a6a6a"},

			{"GodTailBg","5A3035"},
			{"GodTailBorder","8E6B6F"},
			{"GodTailText","E0E0DA"},
		},
		new Dictionary<string,string>()
		{   
			{"title_image","305e3b"},
			{"title_image1","3b6644"},
			{"title_image2","446f4d"},
			{"title_image3","4d7557"},
			{"and","94ac9a"},
			{"home_buttons","5e7664"},
			{"levelUnlockedBG","5A75E7"},
			{"levelUnlockedText", "5A75E7"},
			{"levelLockedBG", "c7d0c9"},
			{"levelLockedText", "d4dcd6"},
			{"currentLevelBG", "ffffff"},
			{"currentLevelText", "ffffff"},
			{"loadingBG", "070B20"},
			{"loadingText1", "2C3763"},
			{"loadingText2", "5D77CC"},
			{"game_gredient", "000519"},
			{"game_bg", "12193b"},
			{"game_placeholder", "161d3e"},
			{"game_tile", "222c52"},
			{"game_buttons", "305236"},
			{"levels_count_bg", "041508"},
			{"element_disable", "5D635D"},
			{"gameGlow", "ffffff"},

			{"endPortalBg","5D77CC"},
			{"endPortalParticle1","C1DCFF"},
			{"endPortalParticle2","ffffff"},

			{"boxParticleBg","0E1127"},
			{"boxParticleLine","5F6BB6"},


			{"ElementDisableBg","2b324f"},
			{"ElementDisableText","5e6276"},
			{"ElementDisableBorder","5e6275"},

			{"EndTriggerBg","6a6a6a"},
			{"EndTriggerBorder","636A7C"},
			{"EndTriggerPattan","474E69"},
			{"EndTriggerText","B8C3D0"},


			{"GodTailBg","2E3656"},
			{"GodTailBorder","6C768E"},
			{"GodTailText","A8AAD2"},

		},
	};

	/// <summary>
	/// A single entry, read at index 0 by setCurrentTheme, mapping each of four PlayerType values
	/// to four Colors. Components are written as byte values over 255 to give Unity's 0..1 range,
	/// for example 127f/255f ≈ 0.498. Three-argument Colors get alpha 1, and the third colour of
	/// each list has alpha 0.5.
	/// </summary>
	public static List<Dictionary<PlayerType, List<Color>>> playerThemeData = new List<Dictionary<PlayerType, List<Color>>> ()
	{   
		new Dictionary<PlayerType, List<Color>> ()
		{ 
			{PlayerType.Blue,new List<Color> (){
				new Color(
					127f/255f,
					118f/255f,
					241f/255f
				),
				new Color(
					235f/255f,
					233f/255f,
					252f/255f
				),
				new Color(
					130f/255f,
					125f/255f,
					194f/255f,
					0.5f
				),
				new Color(
					75f/255f,
					60f/255f,
					1f
				)
			}
			},
			{PlayerType.Red,new List<Color> (){
				new Color(
					245f/255f,
					94f/255f,
					115f/255f
				),
				new Color(
					1f,
					227f/255f,
					231f/255f
				),
				new Color(
					178f/255f,
					77f/255f,
					91f/255f,
					0.5f
				),
				new Color(
					1f,
					43f/255f,
					71f/255f
				)
			}
			},
			{PlayerType.Orange,new List<Color> (){
				new Color(
					1f,
					161f/255f,
					99f/255f
				),
				new Color(
					1f,
					238f/255f,
					226f/255f
				),
				new Color(
					173f/255f,
					126f/255f,
					96f/255f,
					0.5f
				),
				new Color(
					1f,
					157f/255f,
					92f/255f
				)
			}
			},
			{PlayerType.Green,new List<Color> (){
				new Color(
					49f/255f,
					198f/255f,
					95f/255f
				),
				new Color(
					219f/255f,
					250f/255f,
					228f/255f
				),
				new Color(
					89f/255f,
					138f/255f,
					104f/255f,
					0.5f
				),
				new Color(
					0f,
					255f/255f,
					80f/255f
				)
			}
			}
		},

	};
		

	/// <summary>
	/// Parses exactly the first six characters as RR, GG, BB hex pairs, upper or lower case; extra
	/// characters are ignored, and fewer than six throw ArgumentOutOfRangeException.
	/// </summary>
	public static UnityEngine.Color HexToColor(string hex)
	{
		// NumberStyles.HexNumber takes digits without a prefix, so a leading '#' or "0x" would
		// make byte.Parse throw FormatException.
		byte r = byte.Parse (hex.Substring (0, 2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse (hex.Substring (2, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse (hex.Substring (4, 2), System.Globalization.NumberStyles.HexNumber);
		// Alpha is always 255. The Color32 converts implicitly to Color by dividing each byte by
		// 255, so "ff8000" gives (1, about 0.502, 0, 1).
		return new Color32 (r, g, b, 255);
	}

	/// <summary>
	/// The object must really be an int[] with at least two elements; otherwise the cast throws
	/// InvalidCastException, or the indexer throws IndexOutOfRangeException.
	/// </summary>
	public static Vector2 intArrayToVector2(object array)
	{
		var intArray = (int [])array;
		return new Vector2 (intArray [0], intArray [1]);
	}

	/// <summary>
	/// Returns the Text component's preferredWidth, the width Unity's layout computes for that
	/// component's current content and font settings.
	/// </summary>
	public static float CalculateLengthOfMessage(string message, Text textComponent )
	{
		return textComponent.preferredWidth;
	}

	/// <summary>
	/// Tap sound, then a pulse to uniform scale 0.9 over 0.1 s and back to 1 over 0.1 s. The end
	/// scale is always (1,1,1), whatever scale the rect started at.
	/// </summary>
	public static Sequence buttonClickAnimation (RectTransform rect)
	{
		SoundManager.instance.playTapSound ();
		Sequence mySequence = DOTween.Sequence ();
		// DOScale with a float scales all three axes to that value, so any non-uniform starting
		// scale is lost.
		mySequence.Append (rect.DOScale (0.9f, 0.1f));
		mySequence.Append (rect.DOScale (1, 0.1f));
		return mySequence;
	}

	public static Sequence buttonClickAnimation (Transform rect)
	{
		if (SoundManager.instance) {
			SoundManager.instance.playTapSound ();
		}
		// An earlier press still running is completed first, so its rest scale is the one read.
		rect.DOComplete ();
		// Setting the target to rect is what lets a later press's rect.DOComplete find this whole
		// sequence and finish it.
		Sequence mySequence = DOTween.Sequence ().SetTarget (rect);
		// localScale is read while the sequence is being built, so the rest scale is fixed before
		// any tween runs. For a scale of (2,2,2), the button shrinks to (1.9,1.9,1.9) and returns
		// to (2,2,2) over 0.2 s in total.
		mySequence.Append (rect.DOScale (rect.localScale - new Vector3 (0.1f, 0.1f, 0.1f), 0.1f));
		mySequence.Append (rect.DOScale (rect.localScale, 0.1f));
		return mySequence;
	}


	/// <summary>
	/// Plays the same 0.9-then-1 scale pulse as the RectTransform overload, but skips the tap sound
	/// when no SoundManager instance exists. The rect must carry an Image component, since its
	/// colour is read.
	/// </summary>
	public static Sequence buttonClickAnimationWithOutHide (RectTransform rect)
	{
		if (SoundManager.instance) {
			SoundManager.instance.playTapSound ();
		}
		Color c = rect.GetComponent<Image> ().color;
		c.a = 0.3f;
		Sequence mySequence = DOTween.Sequence ();
		mySequence.Append (rect.DOScale (0.9f, 0.1f));
		mySequence.Append (rect.DOScale (1, 0.1f));
		Sequence mySequence1 = DOTween.Sequence ();

		mySequence.Join (mySequence1);

		return mySequence;
	}
}
