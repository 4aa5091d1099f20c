using UnityEngine;

/// <summary>
/// Singleton holding the fixed layout tables for stages 1 to 60. Calls go in this order:
/// SetMapData(stage), then GetMapData for the fixed points and the first path, then GetNextAnchors
/// once for each further path. The selected stage and the read position live in the one shared
/// instance, so reads for two stages cannot be interleaved.
/// </summary>
public class BattleMapData
{
	/// <summary>
	/// Created on the first GetInstance call and kept afterwards, so the sixty tables are allocated
	/// once.
	/// </summary>
	private static BattleMapData _instance;

	/// <summary>
	/// Refers to one of the mapNData arrays chosen by SetMapData, not a copy. It is null before the
	/// first SetMapData and after an unmatched stage.
	/// </summary>
	private int[] _data;
	/// <summary>
	/// Read position inside _data for GetNextAnchors. Only GetMapData resets it and only
	/// GetNextAnchors advances it.
	/// </summary>
	private int dataIndex;

	/// <summary>
	/// Every map array follows one layout, which GetMapData reads by fixed index. Indices 0 and 1
	/// hold the size and indices 2 to 19 hold nine x,y pairs. Index 20 and index 21 hold two radii
	/// and index 22 holds the number of paths. From index 23, each path is a block made of a point
	/// count and then that many x,y pairs. Line breaks inside the initialisers carry no meaning,
	/// only the order of the values. The array length must be 23 plus 1+2*count for each path,
	/// which gives 23+15+15 = 53 here. A wrong count shifts every later path and every later read.
	/// </summary>
	private int[] map1Data=new int[]{
		730,410,//width and height
		100,225,//player x y
		100,255,//player back x y
		260,245,//player center x y
		176,182,// attribute frame x,y
		250,187,// attribute frame back x y
		311,203,// attribute frame center x y
		380,206,// face 1 x,y
		282,316,// hero location x y
		356,346,// hero back tower x y
		10,30,// hero offset radius
		2,//path number
		7,728,210,608,94,521,115,434,234,363,269,252,238,100,228,//path group[]
		7,728,210,608,94,521,115,434,234,363,269,252,238,100,228
	};
	private int[] map2Data=new int[]{
		730,410,//width and height
		100,183,//player x y
		100,183,//player back x y
		251,182,//player center x y
		203,108,// attribute frame x,y
		310,120,// attribute frame back x y
		360,150,// attribute frame center x y
		240,251,// face 1 x,y
		279,289,// hero location x y
		404,235,// hero back tower x y
		10,30,// hero offset radius
		1,//path number
		7,728,258,469,342,401,339,350,308,314,214,273,186,157,174
	};
	private int[] map3Data=new int[]{
		730,410,//width and height
		100,217,//player x y
		100,217,//player back x y
		227,230,//player center x y
		201,158,// attribute frame x,y
		269,136,// attribute frame back x y
		314,150,// attribute frame center x y
		385,150,// face 1 x,y
		244,284,// hero location x y
		314,276,// hero back tower x y
		10,30,// hero offset radius
		1,//path number
		12,728,125,688,115,640,141,574,251,524,296,481,303,441,282,374,210,319,200,249,220,191,225,76,206
	};
	private int[] map4Data=new int[]{
		730,410,//width and height
		100,193,//player x y
		100,193,//player back x y
		226,195,//player center x y
		216,136,// attribute frame x,y
		264,97,// attribute frame back x y
		369,199,// attribute frame center x y
		186,263,// face 1 x,y
		234,277,// hero location x y
		284,312,// hero back tower x y
		10,30,// hero offset radius
		2,//path number
		7,728,190,488,192,440,141,372,120,330,131,241,193,85,192,
		7,728,190,488,192,446,241,378,274,321,258,241,193,85,192
	};
	private int[] map5Data=new int[]{
		730,410,//width and height
		100,193,//player x y
		100,193,//player back x y
		226,195,//player center x y
		215,136,// attribute frame x,y
		271,90,// attribute frame back x y
		363,202,// attribute frame center x y
		205,261,// face 1 x,y
		275,301,// hero location x y
		342,332,// hero back tower x y
		10,30,// hero offset radius
		2,//path number
		5,728,106,430,119,355,120,241,193,85,192
		,5,728,274,448,266,355,275,241,193,85,192
	};
	private int[] map6Data=new int[]{
		730,410,//width and height
		100,154,//player x y
		100,154,//player back x y
		194,169,//player center x y
		174,105,// attribute frame x,y
		262,38,// attribute frame back x y
		228,220,// attribute frame center x y
		292,190,// face 1 x,y
		318,248,// hero location x y
		394,200,// hero back tower x y
		10,25,// hero offset radius
		1,//path number
		10,401,408,390,360,412,291,467,223,471,155,423,125,350,109,285,128,210,168,129,164
	};
	private int[] map7Data=new int[]{
		730,410,//width and height
		100,238,//player x y
		100,238,//player back x y
		181,246,//player center x y
		165,150,// attribute frame x,y
		147,301,// attribute frame back x y
		284,255,// attribute frame center x y
		318,125,// face 1 x,y
		458,127,// hero location x y
		422,240,// hero back tower x y
		10,25,// hero offset radius
		2,//path number
		17,512,0,494,41,453,67,394,81,291,79,255,100,241,136,255,171,338,212,369,283,359,321,321,343,264,340,229,293,196,258,150,235,82,238,16,728,
		286,688,280,587,291,530,274,489,240,469,203,418,188,338,212,369,283,359,321,321,343,264,340,229,293,196,258,150,235,82,238
	};
	private int[] map8Data=new int[]{
		730,410,//width and height
		100,212,//player x y
		100,212,//player back x y
		206,210,//player center x y
		142,134,// attribute frame x,y
		192,92,// attribute frame back x y
		226,144,// attribute frame center x y
		205,270,// face 1 x,y
		304,184,// hero location x y
		392,210,// hero back tower x y
		10,25,// hero offset radius
		2,//path number
		14,401,0,366,30,306,52,284,84,293,126,415,165,537,212,548,254,524,295,481,309,315,253,236,216,172,210,69,212,
		7,328,408,306,357,286,321,315,253,236,216,172,210,69,212
	};
	private int[] map9Data=new int[]{
		730,410,//width and height
		100,256,//player x y
		100,256,//player back x y
		189,211,//player center x y
		140,160,// attribute frame x,y
		203,118,// attribute frame back x y
		226,252,// attribute frame center x y
		367,190,// face 1 x,y
		375,275,// hero location x y
		408,129,// hero back tower x y
		10,25,// hero offset radius
		1,//path number
		19,348,0,366,51,410,72,541,65,581,84,590,134,545,158,460,190,440,228,444,310,412,357,343,360,306,323,307,238,272,204,228,196,180,218,133,252,
		68,256
	};
	private int[] map10Data=new int[]{
		730,410,//width and height
		100,217,//player x y
		100,217,//player back x y
		225,220,//player center x y
		172,153,// attribute frame x,y
		232,114,// attribute frame back x y
		298,83,// attribute frame center x y
		339,198,// face 1 x,y
		189,286,// hero location x y
		268,321,// hero back tower x y
		10,25,// hero offset radius
		2,//path number
		11,494,0,570,42,597,90,582,132,544,157,504,161,383,147,288,164,226,219,141,226,63,211,
		11,488,408,563,377,583,332,567,292,520,272,376,280,308,276,265,256,226,219,141,226,63,211
	};
	private int[] map11Data=new int[]{
		730,410,//width and height
		100,311,//player x y
		100,311,//player back x y
		200,331,//player center x y
		155,259,// attribute frame x,y
		220,271,// attribute frame back x y
		211,162,// attribute frame center x y
		264,171,// face 1 x,y
		325,187,// hero location x y
		383,220,// hero back tower x y
		10,15,// hero offset radius
		2,//path number
		20,332,0,337,26,537,75,579,108,585,147,558,183,481,204,383,143,272,114,182,112,141,131,138,168,157,195,189,210,284,226,310,245,308,289,258,324,171,329,69,295,
		15,442,409,481,204,383,143,272,114,182,112,141,131,138,168,157,195,189,210,284,226,310,245,308,289,258,324,171,329,69,295
	};
	private int[] map12Data=new int[]{
		730,410,//width and height
		100,272,//player x y
		100,272,//player back x y
		195,276,//player center x y
		234,225,// attribute frame x,y
		287,258,// attribute frame back x y
		332,304,// attribute frame center x y
		345,240,// face 1 x,y
		335,189,// hero location x y
		200,340,// hero back tower x y
		10,15,// hero offset radius
		2,//path number
		13,729,364,593,358,558,324,548,166,520,123,415,119,413,321,389,369,344,382,298,366,244,301,200,277,81,273,11,190,0,205,63,271,104,
		415,119,413,321,389,369,344,382,298,366,244,301,200,277,81,273
	};
	private int[] map13Data=new int[]{
		730,410,//width and height
		100,198,//player x y
		100,198,//player back x y
		147,264,//player center x y
		176,173,// attribute frame x,y
		200,227,// attribute frame back x y
		132,325,// attribute frame center x y
		185,355,// face 1 x,y
		258,347,// hero location x y
		320,273,// hero back tower x y
		10,15,// hero offset radius
		2,//path number
		18,512,407,600,345,630,287,612,200,576,147,527,114,466,84,377,67,300,76,260,111,247,153,263,247,250,289,210,304,174,295,150,268,111,211,75,
		183,13,482,0,466,84,377,67,300,76,260,111,247,153,263,247,250,289,210,304,174,295,150,268,111,211,75,183
	};
	private int[] map14Data=new int[]{
		730,410,//width and height
		84,271,//player x y
		84,271,//player back x y
		126,268,//player center x y
		95,157,// attribute frame x,y
		143,101,// attribute frame back x y
		187,219,// attribute frame center x y
		193,281,// face 1 x,y
		225,163,// hero location x y
		246,311,// hero back tower x y
		10,15,// hero offset radius
		2,//path number
		11,729,162,630,158,590,84,516,50,419,35,318,43,257,67,183,130,147,176,119,266,61,274,
		11,729,162,630,158,621,211,583,283,515,335,455,366,365,377,268,374,172,348,119,266,61,274
	};
	private int[] map15Data=new int[]{
		730,410,//width and height
		100,230,//player x y
		100,230,//player back x y
		194,225,//player center x y
		135,162,// attribute frame x,y
		162,289,// attribute frame back x y
		256,138,// attribute frame center x y
		262,189,// face 1 x,y
		297,84,// hero location x y
		288,244,// hero back tower x y
		10,15,// hero offset radius
		2,//path number
		17,729,307,587,302,541,283,524,251,552,198,549,153,482,121,403,117,356,140,343,169,346,213,368,268,326,319,277,324,235,299,197,225,59,226,6,335,
		0,241,40,205,94,197,137,197,225,59,226
	};
	private int[] map16Data=new int[]{
		730,410,//width and height
		100,225,//player x y
		100,225,//player back x y
		243,196,//player center x y
		205,113,// attribute frame x,y
		285,122,// attribute frame back x y
		385,137,// attribute frame center x y
		447,149,// face 1 x,y
		188,278,// hero location x y
		333,301,// hero back tower x y
		10,30,// hero offset radius
		2,//path number
		7,728,139,614,171,526,212,464,243,328,211,207,197,80,224,
		6,367,409,432,332,464,243,328,211,207,197,80,224
	};
	private int[] map17Data=new int[]{
		730,410,//width and height
		100,383,//player x y
		100,383,//player back x y
		241,328,//player center x y
		154,269,// attribute frame x,y
		123,208,// attribute frame back x y
		246,151,// attribute frame center x y
		314,94,// face 1 x,y
		365,273,// hero location x y
		416,226,// hero back tower x y
		10,30,// hero offset radius
		2,//path number
		8,647,0,645,71,526,85,408,143,319,202,288,240,257,322,106,379,6,728,329,634,364,521,373,398,366,257,322,106,379
	};
	private int[] map18Data=new int[]{
		730,410,//width and height
		100,200,//player x y
		100,200,//player back x y
		232,182,//player center x y
		157,110,// attribute frame x,y
		241,108,// attribute frame back x y
		316,108,// attribute frame center x y
		389,101,// face 1 x,y
		230,280,// hero location x y
		312,272,// hero back tower x y
		10,30,// hero offset radius
		2,//path number
		8,728,140,637,156,573,189,431,177,317,177,253,189,147,183,0,226,
		8,449,409,548,290,573,189,431,177,317,177,253,189,147,183,0,226
	};
	private int[] map19Data=new int[]{
		730,410,//width and height
		100,297,//player x y
		100,297,//player back x y
		209,211,//player center x y
		189,144,// attribute frame x,y
		272,91,// attribute frame back x y
		277,295,// attribute frame center x y
		352,231,// face 1 x,y
		424,200,// hero location x y
		410,317,// hero back tower x y
		10,30,// hero offset radius
		2,//path number
		7,560,0,515,66,388,111,280,170,185,227,118,259,0,377,9,458,408,529,245,549,163,515,66,388,111,280,170,185,227,118,259,0,377
	};
	private int[] map20Data=new int[]{
		730,410,//width and height
		100,280,//player x y
		100,280,//player back x y
		227,319,//player center x y
		132,209,// attribute frame x,y
		210,227,// attribute frame back x y
		191,172,// attribute frame center x y
		223,122,// face 1 x,y
		297,195,// hero location x y
		349,273,// hero back tower x y
		10,30,// hero offset radius
		2,//path number
		8,193,0,312,78,383,143,437,228,433,360,293,338,53,253,0,377,4,480,409,433,360,293,338,53,253
	};
	private int[] map21Data=new int[]{
		730,410,//width and height
		100,155,//player x y
		100,155,//player back x y
		217,178,//player center x y
		198,105,// attribute frame x,y
		303,107,// attribute frame back x y
		363,112,// attribute frame center x y
		414,111,// face 1 x,y
		181,267,// hero location x y
		285,267,// hero back tower x y
		10,30,// hero offset radius
		1,//path number
		8,728,373,643,332,540,251,444,193,352,177,244,182,132,159,28,
		110
	};
	private int[] map22Data=new int[]{
		730,410,//width and height
		100,305,//player x y
		100,305,//player back x y
		247,310,//player center x y
		196,222,// attribute frame x,y
		268,194,// attribute frame back x y
		345,186,// attribute frame center x y
		440,162,// face 1 x,y
		361,364,// hero location x y
		468,333,// hero back tower x y
		10,30,// hero offset radius
		1,//path number
		7,728,122,621,136,542,183,445,256,335,295,194,310,72,298
	};
	private int[] map23Data=new int[]{
		730,410,//width and height
		100,335,//player x y
		100,335,//player back x y
		153,252,//player center x y
		173,168,// attribute frame x,y
		240,115,// attribute frame back x y
		310,95,// attribute frame center x y
		206,337,// face 1 x,y
		314,260,// hero location x y
		409,245,// hero back tower x y
		10,30,// hero offset radius
		1,//path number
		6,536,0,489,85,400,133,264,188,171,263,114,346
	};
	private int[] map24Data=new int[]{
		730,410,//width and height
		100,238,//player x y
		100,238,//player back x y
		242,214,//player center x y
		173,146,// attribute frame x,y
		252,140,// attribute frame back x y
		315,92,// attribute frame center x y
		224,298,// face 1 x,y
		300,294,// hero location x y
		378,252,// hero back tower x y
		10,30,// hero offset radius
		1,//path number
		6,556,0,461,66,368,147,284,207,160,220,66,237
	};
	private int[] map25Data=new int[]{
		730,410,//width and height
		100,246,//player x y
		100,246,//player back x y
		249,232,//player center x y
		189,162,// attribute frame x,y
		306,167,// attribute frame back x y
		375,185,// attribute frame center x y
		234,318,// face 1 x,y
		300,317,// hero location x y
		319,102,// hero back tower x y
		10,30,// hero offset radius
		1,//path number
		7,728,374,609,365,511,349,429,302,332,246,233,233,93,244
	};
	private int[] map26Data=new int[]{
		730,410,//width and height
		100,303,//player x y
		100,303,//player back x y
		200,252,//player center x y
		133,227,// attribute frame x,y
		152,130,// attribute frame back x y
		254,213,// attribute frame center x y
		331,209,// face 1 x,y
		226,328,// hero location x y
		291,331,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		10,371,0,396,35,499,44,527,93,483,143,224,150,192,195,202,251,154,294,59,305,10,341,409,369,373,525,364,576,314,529,265,402,261,303,258,202,251,
		154,294,59,305
	};
	private int[] map27Data=new int[]{
		730,410,//width and height
		100,100,//player x y
		100,100,//player back x y
		216,112,//player center x y
		128,172,// attribute frame x,y
		168,220,// attribute frame back x y
		200,288,// attribute frame center x y
		260,310,// face 1 x,y
		298,188,// hero location x y
		412,192,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		11,301,409,307,372,348,351,545,349,577,318,576,260,514,241,275,244,235,207,229,116,84,95,7,728,170,621,176,553,
		153,517,109,389,104,229,116,84,95
	};
	private int[] map28Data=new int[]{
		730,410,//width and height
		100,120,//player x y
		100,120,//player back x y
		254,113,//player center x y
		160,183,// attribute frame x,y
		236,172,// attribute frame back x y
		303,174,// attribute frame center x y
		236,281,// face 1 x,y
		308,280,// hero location x y
		370,280,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		15,555,0,553,118,553,234,545,309,501,328,420,336,257,332,187,311,177,261,221,221,375,221,410,172,384,120,
		241,113,80,116,11,411,408,420,336,257,332,187,311,177,261,221,221,375,221,410,172,384,120,241,113,80,116
	};
	private int[] map29Data=new int[]{
		730,410,//width and height
		100,120,//player x y
		100,120,//player back x y
		195,62,//player center x y
		166,161,// attribute frame x,y
		330,150,// attribute frame back x y
		305,207,// attribute frame center x y
		278,263,// face 1 x,y
		347,244,// hero location x y
		343,308,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		18,728,58,636,58,514,39,424,50,408,78,424,126,509,153,556,224,543,288,486,346,375,367,252,332,214,275,216,205,
		270,116,255,57,195,60,104,106,10,532,409,486,346,375,367,252,332,214,275,216,205,270,116,255,57,195,60,104,106
	};
	private int[] map30Data=new int[]{
		730,410,//width and height
		100,235,//player x y
		100,235,//player back x y
		209,251,//player center x y
		182,180,// attribute frame x,y
		250,200,// attribute frame back x y
		330,225,// attribute frame center x y
		398,228,// face 1 x,y
		177,323,// hero location x y
		300,343,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		14,728,71,600,73,476,70,368,80,328,110,334,154,410,170,495,188,513,231,443,287,283,277,203,252,142,231,46,
		234,9,728,368,600,367,515,366,461,340,443,287,283,277,203,252,142,231,46,234
	};
	private int[] map31Data=new int[]{
		730,410,//width and height
		100,248,//player x y
		100,248,//player back x y
		132,241,//player center x y
		205,241,// attribute frame x,y
		260,193,// attribute frame back x y
		311,232,// attribute frame center x y
		293,165,// face 1 x,y
		374,212,// hero location x y
		400,152,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		8,632,0,553,55,480,77,389,71,293,73,177,157,115,238,42,242,10,728,213,662,217,550,200,495,221,462,
		280,348,316,235,312,161,287,115,238,42,242
	};
	private int[] map32Data=new int[]{
		730,410,//width and height
		100,240,//player x y
		100,240,//player back x y
		176,145,//player center x y
		204,310,// attribute frame x,y
		260,280,// attribute frame back x y
		300,233,// attribute frame center x y
		355,210,// face 1 x,y
		235,107,// hero location x y
		283,88,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		11,393,408,468,339,546,275,600,200,528,152,431,131,349,133,248,164,208,234,147,249,57,227,9,728,
		197,600,200,528,152,431,131,349,133,248,164,208,234,147,249,57,227
	};
	private int[] map33Data=new int[]{
		730,410,//width and height
		100,84,//player x y
		100,84,//player back x y
		194,75,//player center x y
		150,152,// attribute frame x,y
		205,187,// attribute frame back x y
		260,225,// attribute frame center x y
		280,302,// face 1 x,y
		417,177,// hero location x y
		437,244,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		8,643,409,569,351,484,321,379,303,343,199,304,116,197,76,100,40,7,728,63,617,54,519,50,421,78,304,116,197,
		76,100,40
	};
	private int[] map34Data=new int[]{
		730,410,//width and height
		100,278,//player x y
		100,278,//player back x y
		208,234,//player center x y
		196,166,// attribute frame x,y
		262,135,// attribute frame back x y
		319,95,// attribute frame center x y
		255,306,// face 1 x,y
		334,275,// hero location x y
		392,273,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		9,729,235,643,237,558,228,471,197,380,170,274,211,196,240,113,172,42,270,
		8,524,0,445,57,405,110,380,170,
		274,211,196,240,113,172,42,270
	};
	private int[] map35Data=new int[]{
		730,410,//width and height
		100,187,//player x y
		100,187,//player back x y
		209,136,//player center x y
		191,234,// attribute frame x,y
		279,219,// attribute frame back x y
		345,209,// attribute frame center x y
		411,206,// face 1 x,y
		486,230,// hero location x y
		331,307,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		11,362,409,470,354,556,298,611,224,590,168,483,133,370,110,251,126,153,157,82,192,27,248,9,729,146,653,174,590,168,483,
		133,370,110,251,126,153,157,82,192,27,248
	};
	private int[] map36Data=new int[]{
		730,410,//width and height
		100,256,//player x y
		100,256,//player back x y
		211,242,//player center x y
		168,160,// attribute frame x,y
		271,161,// attribute frame back x y
		356,195,// attribute frame center x y
		271,100,// face 1 x,y
		381,113,// hero location x y
		195,330,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		8,729,204,639,237,548,273,471,295,376,288,286,254,184,238,98,247
	};
	private int[] map37Data=new int[]{
		730,410,//width and height
		100,215,//player x y
		100,215,//player back x y
		190,218,//player center x y
		177,153,// attribute frame x,y
		264,128,// attribute frame back x y
		346,117,// attribute frame center x y
		165,302,// face 1 x,y
		261,300,// hero location x y
		335,282,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		7,728,386,659,303,552,243,426,203,316,197,211,217,113,216
	};
	private int[] map38Data=new int[]{
		730,410,//width and height
		100,318,//player x y
		100,318,//player back x y
		196,273,//player center x y
		172,199,// attribute frame x,y
		227,156,// attribute frame back x y
		340,105,// attribute frame center x y
		259,324,// face 1 x,y
		330,300,// hero location x y
		386,267,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		8,729,213,633,166,529,158,419,164,321,195,240,250,150,300,57,313
	};
	private int[] map39Data=new int[]{
		730,410,//width and height
		100,145,//player x y
		100,145,//player back x y
		235,126,//player center x y
		168,225,// attribute frame x,y
		253,222,// attribute frame back x y
		316,209,// attribute frame center x y
		184,308,// face 1 x,y
		256,180,// hero location x y
		350,250,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		8,729,275,630,260,538,218,453,157,360,117,248,126,140,140,46,120
	};
	private int[] map40Data=new int[]{
		730,410,//width and height
		100,140,//player x y
		100,140,//player back x y
		182,172,//player center x y
		228,109,// attribute frame x,y
		296,126,// attribute frame back x y
		385,126,// attribute frame center x y
		189,261,// face 1 x,y
		321,300,// hero location x y
		407,293,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		8,728,211,642,178,552,175,456,200,360,210,268,195,180,166,90,124
	};
	private int[] map41Data=new int[]{
		730,410,//width and height
		100,84,//player x y
		100,84,//player back x y
		177,116,//player center x y
		136,200,// attribute frame x,y
		196,240,// attribute frame back x y
		263,266,// attribute frame center x y
		329,269,// face 1 x,y
		300,94,// hero location x y
		369,105,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		8,728,401,647,321,570,247,487,202,380,186,269,163,177,118,87,42
	};
	private int[] map42Data=new int[]{
		730,410,//width and height
		100,350,//player x y
		100,350,//player back x y
		208,276,//player center x y
		157,221,// attribute frame x,y
		223,189,// attribute frame back x y
		289,158,// attribute frame center x y
		382,147,// face 1 x,y
		269,345,// hero location x y
		249,104,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		8,728,171,658,218,580,244,476,235,369,232,262,258,170,298,95,353
	};
	private int[] map43Data=new int[]{
		730,410,//width and height
		100,240,//player x y
		100,240,//player back x y
		186,183,//player center x y
		231,104,// attribute frame x,y
		320,150,// attribute frame back x y
		400,190,// attribute frame center x y
		371,102,// face 1 x,y
		147,308,// hero location x y
		221,304,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		9,728,216,626,220,532,234,444,267,368,286,282,231,206,182,119,
		221,46,255,7,290,409,339,342,368,286,282,231,206,182,119,221,46,255
	};
	private int[] map44Data=new int[]{
		730,410,//width and height
		100,290,//player x y
		100,290,//player back x y
		213,276,//player center x y
		144,197,// attribute frame x,y
		202,175,// attribute frame back x y
		142,129,// attribute frame center x y
		312,205,// face 1 x,y
		158,357,// hero location x y
		256,358,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		9,214,0,292,56,354,112,409,176,440,245,333,279,215,280,129,279,46,295,
		8,728,291,622,276,531,255,440,245,333,279,215,280,129,279,46,295
	};
	private int[] map45Data=new int[]{
		730,410,//width and height
		100,127,//player x y
		100,127,//player back x y
		194,141,//player center x y
		248,86,// attribute frame x,y
		339,112,// attribute frame back x y
		158,224,// attribute frame center x y
		220,240,// face 1 x,y
		165,307,// hero location x y
		340,325,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		8,661,408,557,358,476,312,398,258,341,192,263,164,184,135,80,120,
		7,728,188,581,183,458,172,341,192,263,164,184,135,80,120
	};
	private int[] map46Data=new int[]{
		730,410,//width and height
		100,260,//player x y
		100,260,//player back x y
		203,293,//player center x y
		146,193,// attribute frame x,y
		228,213,// attribute frame back x y
		301,225,// attribute frame center x y
		362,220,// face 1 x,y
		194,116,// hero location x y
		339,157,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		8,728,272,644,247,548,260,468,291,389,311,279,309,181,281,83,242
	};
	private int[] map47Data=new int[]{
		730,410,//width and height
		100,343,//player x y
		100,343,//player back x y
		221,329,//player center x y
		139,252,// attribute frame x,y
		223,240,// attribute frame back x y
		291,217,// attribute frame center x y
		345,177,// face 1 x,y
		168,169,// hero location x y
		250,120,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		8,728,149,630,150,525,168,444,222,375,276,287,317,185,335,89,333
	};
	private int[] map48Data=new int[]{
		730,410,//width and height
		100,300,//player x y
		100,300,//player back x y
		210,255,//player center x y
		116,196,// attribute frame x,y
		184,170,// attribute frame back x y
		252,144,// attribute frame center x y
		194,350,// face 1 x,y
		287,315,// hero location x y
		366,280,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		8,728,220,646,242,540,222,425,196,333,200,247,239,170,280,88,296
	};
	private int[] map49Data=new int[]{
		730,410,//width and height
		100,205,//player x y
		100,205,//player back x y
		194,225,//player center x y
		156,135,// attribute frame x,y
		233,144,// attribute frame back x y
		322,140,// attribute frame center x y
		397,163,// face 1 x,y
		172,303,// hero location x y
		271,311,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		7,593,409,510,347,417,274,340,233,238,223,149,216,62,184
	};
	private int[] map50Data=new int[]{
		730,410,//width and height
		100,370,//player x y
		100,370,//player back x y
		206,301,//player center x y
		196,219,// attribute frame x,y
		300,170,// attribute frame back x y
		378,154,// attribute frame center x y
		445,150,// face 1 x,y
		154,135,// hero location x y
		301,107,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		8,728,216,643,252,542,252,445,240,347,253,247,286,172,324,102,372
	};
	private int[] map51Data=new int[]{
		730,410,//width and height
		100,358,//player x y
		100,358,//player back x y
		212,353,//player center x y
		200,265,// attribute frame x,y
		284,251,// attribute frame back x y
		347,221,// attribute frame center x y
		166,177,// face 1 x,y
		241,147,// hero location x y
		310,144,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		8,728,216,640,250,550,273,446,290,369,317,285,353,192,353,91,352
	};
	private int[] map52Data=new int[]{
		730,410,//width and height
		100,207,//player x y
		100,207,//player back x y
		184,235,//player center x y
		203,163,// attribute frame x,y
		286,196,// attribute frame back x y
		361,191,// attribute frame center x y
		168,90,// face 1 x,y
		345,126,// hero location x y
		145,297,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		8,728,352,619,332,500,304,422,289,322,293,222,252,137,209,60,185
	};
	private int[] map53Data=new int[]{
		730,410,//width and height
		100,138,//player x y
		100,138,//player back x y
		187,167,//player center x y
		150,247,// attribute frame x,y
		208,282,// attribute frame back x y
		194,83,// attribute frame center x y
		282,128,// face 1 x,y
		300,74,// hero location x y
		402,128,// hero back tower x y
		10,20,// hero offset radius
		1,//path number
		8,728,177,627,202,528,232,441,259,343,268,263,209,184,158,88,122
	};
	private int[] map54Data=new int[]{
		730,410,//width and height
		100,150,//player x y
		100,150,//player back x y
		219,133,//player center x y
		98,238,// attribute frame x,y
		184,219,// attribute frame back x y
		254,225,// attribute frame center x y
		188,55,// face 1 x,y
		291,57,// hero location x y
		451,242,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		8,728,52,625,80,529,92,444,109,348,136,237,130,138,135,59,
		153,7,315,408,373,319,355,241,348,136,237,130,138,135,59,153
	};
	private int[] map55Data=new int[]{
		730,410,//width and height
		100,260,//player x y
		100,260,//player back x y
		186,281,//player center x y
		166,163,// attribute frame x,y
		216,106,// attribute frame back x y
		283,77,// attribute frame center x y
		360,97,// face 1 x,y
		319,309,// hero location x y
		401,274,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		8,728,216,630,195,521,181,424,181,335,202,256,238,182,280,105,253,
		4,294,409,238,344,182,280,105,253
	};
	private int[] map56Data=new int[]{
		730,410,//width and height
		100,268,//player x y
		100,268,//player back x y
		220,280,//player center x y
		118,181,// attribute frame x,y
		187,193,// attribute frame back x y
		243,179,// attribute frame center x y
		136,118,// face 1 x,y
		214,108,// hero location x y
		189,357,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		8,271,0,318,72,348,139,369,221,342,288,241,288,147,269,63,247,
		7,707,409,539,349,443,318,342,288,241,288,147,269,63,247
	};
	private int[] map57Data=new int[]{
		730,410,//width and height
		100,193,//player x y
		100,193,//player back x y
		187,169,//player center x y
		167,289,// attribute frame x,y
		234,331,// attribute frame back x y
		119,84,// attribute frame center x y
		171,64,// face 1 x,y
		385,176,// hero location x y
		467,137,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		8,728,244,650,290,551,332,437,322,340,277,266,213,198,172,100,186,8,728,135,635,76,535,42,425,48,349,76,278,
		118,198,172,100,186
	};
	private int[] map58Data=new int[]{
		730,410,//width and height
		100,126,//player x y
		100,126,//player back x y
		172,157,//player center x y
		248,73,// attribute frame x,y
		327,73,// attribute frame back x y
		406,88,// attribute frame center x y
		293,247,// face 1 x,y
		385,268,// hero location x y
		348,333,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		8,632,409,588,324,536,248,472,199,377,168,278,155,177,148,79,108,
		5,265,409,219,322,188,239,177,148,79,108
	};
	private int[] map59Data=new int[]{
		730,410,//width and height
		100,320,//player x y
		100,320,//player back x y
		180,242,//player center x y
		93,195,// attribute frame x,y
		210,122,// attribute frame back x y
		263,66,// attribute frame center x y
		192,342,// face 1 x,y
		286,286,// hero location x y
		284,356,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		7,486,0,423,77,378,144,306,189,212,224,151,261,96,
		316,7,371,409,383,324,381,254,306,189,212,224,151,261,96,316
	};
	private int[] map60Data=new int[]{
		730,410,//width and height
		100,95,//player x y
		100,95,//player back x y
		184,134,//player center x y
		96,214,// attribute frame x,y
		133,290,// attribute frame back x y
		307,76,// attribute frame center x y
		396,83,// face 1 x,y
		326,258,// hero location x y
		397,297,// hero back tower x y
		10,20,// hero offset radius
		2,//path number
		8,651,409,608,315,557,246,476,192,381,168,290,160,200,142,102,73,
		5,290,409,240,314,215,234,200,142,102,73
	};

	/// <summary>
	/// Overwritten with the current stage's path count each time GetMapData runs; it stays 1 until
	/// the first call.
	/// </summary>
	private int totalPathNumber=1;
	/// <summary>
	/// Creates the instance lazily and returns the same one on every later call.
	/// </summary>
	public static BattleMapData GetInstance()
	{		
		if(_instance==null)
		{
			_instance=new BattleMapData();
		}		
		return _instance;
	}		
	/// <summary>
	/// Private so that GetInstance is the only way to obtain the instance.
	/// </summary>
	private BattleMapData()
	{		
	}
	/// <summary>
	/// Selects the layout for a stage, numbered from 1, and sets the matching battle background
	/// through BattleEngine. It must run before any getter, and calling it again switches both the
	/// layout and the background.
	/// </summary>
	public void SetMapData(int stage)
	{
		// Cleared first so that a stage with no case keeps no layout from the previous stage. Any
		// stage outside 1 to 60 leaves _data null and the background unchanged, and GetMapData,
		// GetTotalPathsNumber and GetNextAnchors then throw NullReferenceException.
		_data=null;
		// Each case picks one array and one background sprite. The stages fall into four themes of
		// fifteen, and the sprite name is "BattleBgTheme" followed by the theme, a dash and the
		// stage's place within the theme. For example, stage 16 uses BattleBgTheme2-1 and stage 60
		// uses BattleBgTheme4-15.
		switch(stage)
		{
		case 1:
			_data=map1Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-1",1);
			break;
		case 2:
			_data=map2Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-2",1);
			break;
		case 3:
			_data=map3Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-3",1);
			break;
		case 4:
			_data=map4Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-4",1);
			break;
		case 5:
			_data=map5Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-5",1);
			break;
		case 6:
			_data=map6Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-6",1);
			break;
		case 7:
			_data=map7Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-7",1);
			break;
		case 8:
			_data=map8Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-8",1);
			break;
		case 9:
			_data=map9Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-9",1);
			break;
		case 10:
			_data=map10Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-10",1);
			break;
		case 11:
			_data=map11Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-11",1);
			break;
		case 12:
			_data=map12Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-12",1);
			break;
		case 13:
			_data=map13Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-13",1);
			break;
		case 14:
			_data=map14Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-14",1);
			break;
		case 15:
			_data=map15Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme1-15",1);
			break;
		case 16:
			_data=map16Data;
			// The first theme-2 background; sprite names restart at 1 here while the second
			// argument stays 1.
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-1",1);
			break;
		case 17:
			_data=map17Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-2",1);
			break;
		case 18:
			_data=map18Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-3",1);
			break;
		case 19:
			_data=map19Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-4",1);
			break;
		case 20:
			_data=map20Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-5",1);
			break;
		case 21:
			_data=map21Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-6",1);
			break;
		case 22:
			_data=map22Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-7",1);
			break;
		case 23:
			_data=map23Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-8",1);
			break;
		case 24:
			_data=map24Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-9",1);
			break;
		case 25:
			_data=map25Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-10",1);
			break;
		case 26:
			_data=map26Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-11",1);
			break;
		case 27:
			_data=map27Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-12",1);
			break;
		case 28:
			_data=map28Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-13",1);
			break;
		case 29:
			_data=map29Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-14",1);
			break;
		case 30:
			_data=map30Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme2-15",1);
			break;
		case 31:
			_data=map31Data;
			// From stage 31 onward, the second argument passed with the background is 2 instead of
			// 1. It stays 2 through the theme 4 stages.
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-1",2);
			break;
		case 32:
			_data=map32Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-2",2);
			break;
		case 33:
			_data=map33Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-3",2);
			break;
		case 34:
			_data=map34Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-4",2);
			break;
		case 35:
			_data=map35Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-5",2);
			break;
		case 36:
			_data=map36Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-6",2);
			break;
		case 37:
			_data=map37Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-7",2);
			break;
		case 38:
			_data=map38Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-8",2);
			break;
		case 39:
			_data=map39Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-9",2);
			break;
		case 40:
			_data=map40Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-10",2);
			break;
		case 41:
			_data=map41Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-11",2);
			break;
		case 42:
			_data=map42Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-12",2);
			break;
		case 43:
			_data=map43Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-13",2);
			break;
		case 44:
			_data=map44Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-14",2);
			break;
		case 45:
			_data=map45Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme3-15",2);
			break;
		case 46:
			_data=map46Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-1",2);
			break;
		case 47:
			_data=map47Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-2",2);
			break;
		case 48:
			_data=map48Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-3",2);
			break;
		case 49:
			_data=map49Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-4",2);
			break;
		case 50:
			_data=map50Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-5",2);
			break;
		case 51:
			_data=map51Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-6",2);
			break;
		case 52:
			_data=map52Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-7",2);
			break;
		case 53:
			_data=map53Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-8",2);
			break;
		case 54:
			_data=map54Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-9",2);
			break;
		case 55:
			_data=map55Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-10",2);
			break;
		case 56:
			_data=map56Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-11",2);
			break;
		case 57:
			_data=map57Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-12",2);
			break;
		case 58:
			_data=map58Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-13",2);
			break;
		case 59:
			_data=map59Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-14",2);
			break;
		case 60:
			_data=map60Data;
			BattleEngine.GetInstance().SetBattleBgBySpriteName("BattleBgTheme4-15",2);
			break;
		}

	}
	/// <summary>
	/// Reads the layout chosen by SetMapData and returns the first path's points. All positions
	/// come back centred on the stage with y pointing up, while the size, radii and counts are raw
	/// values. It also resets the path read position, so calling it again starts GetNextAnchors
	/// from path two.
	/// </summary>
	public int[] GetMapData(out int mw,out int mh,out int px,out int py,out int number,out int offstRadis,out int pbx,out int pby,out int pfx,out int pfy,
	                        out int heroX1,out int heroY1,
	                        out int heroX2,out int heroY2,
	                        out int heroX3,out int heroY3,
	                        out int heroX4,out int heroY4,
	                        out int heroX5,out int heroY5,
	                        out int heroX6,out int heroY6,
	                        out int heroOffsetRadis,
	                        out int pathNumber)
	{
		// Width and height are returned unchanged and are then halved to centre every point below.
		mw=_data[0];
		mh=_data[1];
		// Converts array coordinates, with the origin at the top-left and y growing downward, to
		// coordinates centred on the stage with y growing upward. On map1, mw/2 is 365 and mh/2 is
		// 205, so player 100,225 becomes -265,-20. Integer division would drop half a unit for an
		// odd width or height, but all sixty stages use 730 by 410, which halve exactly.
		px=_data[2]-mw/2;
		py=mh/2-_data[3];

		// Same conversion for indices 4 and 5. On map1, 100,255 becomes -265,-50.
		pbx=_data[4]-mw/2;
		pby=mh/2-_data[5];

		// Same conversion for indices 6 and 7. On map1, 260,245 becomes -105,-40.
		pfx=_data[6]-mw/2;
		pfy=mh/2-_data[7];

		// heroX1 to heroY6 take indices 8 to 19 in order. The array comments label those slots
		// attribute frame, attribute frame back, attribute frame center, face 1, hero location and
		// hero back tower.
		heroX1=_data[8]-mw/2;
		heroY1=mh/2-_data[9];
		heroX2=_data[10]-mw/2;
		heroY2=mh/2-_data[11];
		heroX3=_data[12]-mw/2;
		heroY3=mh/2-_data[13];
		heroX4=_data[14]-mw/2;
		heroY4=mh/2-_data[15];
		heroX5=_data[16]-mw/2;
		heroY5=mh/2-_data[17];
		heroX6=_data[18]-mw/2;
		heroY6=mh/2-_data[19];

		// Index 20 is the first value of the pair commented as hero offset radius and index 21 the
		// second. On map1 heroOffsetRadis gets 10 and offstRadis gets 30. Radii are copied as they
		// are, with no centring.
		heroOffsetRadis=_data[20];
		offstRadis=_data[21];
		// Also caches the path count in totalPathNumber. pathNumber counts paths, while the out
		// parameter number below holds only the point count of the first path.
		totalPathNumber=pathNumber=_data[22];
		// Index 23 is the point count of the first path. It must match the pairs that follow, or
		// the returned points and dataIndex land on the wrong values.
		number=_data[23];
		// Holds flat x,y pairs, so the length is twice the point count; map1's first path gives 14
		// values. A count of 0 would give an empty array and leave dataIndex at 24.
		int[] result=new int[number*2];
		for(int i=0;i<number;i++)
		{
			// Point i sits at indices 24+2i and 25+2i. On map1 the last point, 100,228, becomes
			// -265,-23.
			result[2*i]=_data[24+2*i]-mw/2;
			result[2*i+1]=mh/2-_data[24+2*i+1];
		}
		// Leaves dataIndex on the point count of the second path, so the first GetNextAnchors call
		// returns path two. On map1 the first path holds 7 points, so dataIndex becomes 24+7*2 =
		// 38, and index 38 holds the 7 that starts the second path.
		dataIndex=24+number*2;
		return result;
	}
	/// <summary>
	/// Reads index 22 straight from the selected array, so it works right after SetMapData without
	/// GetMapData and gives the same value as pathNumber.
	/// </summary>
	public int GetTotalPathsNumber()
	{
		return _data[22];
	}

	/// <summary>
	/// Returns the next path after those already read, in the same centred coordinates as
	/// GetMapData. It must follow GetMapData for the current stage. Each call moves dataIndex past
	/// one path, so only pathNumber-1 calls fit. On a one-path stage no call fits, and any extra
	/// call reads past the end of the array and throws IndexOutOfRangeException. SetMapData alone
	/// does not reset dataIndex, so a stage switch without a new GetMapData reads the new array at
	/// the old position.
	/// </summary>
	public int[] GetNextAnchors()
	{
		// The first value of each path block is its point count and the x,y pairs follow it. The
		// post-increments below leave dataIndex on the count of the next block.
		int number=_data[dataIndex++];
		int w=_data[0];
		int h=_data[1];
		int[] result=new int[number*2];
		for(int i=0;i<number;i++)
		{
			// Same flip as in GetMapData. On map1 the second path's first point 728,210 becomes
			// 363,-5.
			result[2*i]=_data[dataIndex++]-w/2;
			result[2*i+1]=h/2-_data[dataIndex++];
		}
		return result;
	}

}
