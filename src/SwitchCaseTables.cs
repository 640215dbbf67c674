using System.Collections;

/// <summary>
/// 页面共用的字符串对照表（键 → switch 分支序号），首次使用时由各页面建立，以后各请求共用。
/// cb: Office/assistant/application_maintain_frame；ce: Office/assistant/bus；
/// cp: ProductData/StandardRouting/techedit_c；cv: Quality/Report/printcollect01；
/// cx: Quality/Report/printmanufacturer01；cy: Quality/Report/printranking01；
/// cz: Quality/Report/printwaster01。
/// </summary>
internal class c
{
	public static Hashtable cb;
	public static Hashtable ce;
	public static Hashtable cp;
	public static Hashtable cv;
	public static Hashtable cx;
	public static Hashtable cy;
	public static Hashtable cz;
}
