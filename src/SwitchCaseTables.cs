using System.Collections;

/// <summary>
/// 页面共用的字符串对照表（键 → switch 分支序号），首次使用时由各页面建立，以后各请求共用。
/// ApplicationMaintainFrame: Office/assistant/application_maintain_frame；Bus: Office/assistant/bus；
/// TecheditC: ProductData/StandardRouting/techedit_c；PrintCollect01: Quality/Report/printcollect01；
/// PrintManufacturer01: Quality/Report/printmanufacturer01；PrintRanking01: Quality/Report/printranking01；
/// PrintWaster01: Quality/Report/printwaster01。
/// </summary>
internal class SwitchCaseTables
{
	public static Hashtable ApplicationMaintainFrame;
	public static Hashtable Bus;
	public static Hashtable TecheditC;
	public static Hashtable PrintCollect01;
	public static Hashtable PrintManufacturer01;
	public static Hashtable PrintRanking01;
	public static Hashtable PrintWaster01;
}
