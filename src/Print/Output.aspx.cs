/*
 * Exports a Crystal Reports document, handed over in Session["reportSource"], to a file whose
 * format the user picks. The first load moves the report out of Session into the ASP.NET Cache
 * under a fresh GUID key stored in ViewState, so each postback fetches it into source by that key
 * and reapplies GlobalUtil.SetDatabaseLogonInfo. The click handler sets disk export options, names
 * the file through a shared Application counter and links to the result.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

using brametra.CommonUtility;

namespace brametra.Print
{
	/// <summary>
	/// Output 的摘要说明。
	/// </summary>
	public class Output : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.DropDownList ddlFileExt;
		protected System.Web.UI.WebControls.Button btnGenerateFile;
		protected System.Web.UI.WebControls.Label lblOutputFile;
		protected CrystalDecisions.CrystalReports.Engine.ReportDocument source;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//设置导出按钮的响应事件
			btnGenerateFile.Attributes.Add("onclick","btnGenerateFile_onclick()" );
			
			//从cache缓存中获取报表对象
			string cacheKeyName;
			if( ViewState["reportSourceKey"] == null )
			{	
				// Without a report in Session there is nothing to output.
				if( Session["reportSource"] == null )
					return;
				cacheKeyName = System.Guid.NewGuid().ToString(); 
				ViewState["reportSourceKey"] = cacheKeyName; 
				// The entry expires once the page is left alone as long as a session would be.
				Cache.Insert(cacheKeyName, Session["reportSource"], null,
					System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(Session.Timeout));
				// Lets the output cache keep the response indefinitely and ignore client requests
				// to revalidate it.
				Response.Cache.SetExpires( DateTime.MaxValue );
				Response.Cache.SetValidUntilExpires( true );

				//清除 Session
				Session["reportSource"] = null;
			}

			cacheKeyName = (string)ViewState["reportSourceKey"];
			// The cast yields null if the cache entry has expired or been evicted.
			source = (ReportDocument)Cache[cacheKeyName];
			if( source == null )
				return;

			//设置数据库的登录信息
			GlobalUtil.SetDatabaseLogonInfo( source );

		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnGenerateFile.Click += new System.EventHandler(this.btnGenerateFile_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnGenerateFile_Click(object sender, System.EventArgs e)
		{
			// source is null when Page_Load returned early, and then the click does nothing.
			if( source == null )
				return;
			//输出参数设置
			source.ExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;
			DiskFileDestinationOptions objDiskOpts = new DiskFileDestinationOptions();
			source.ExportOptions.DestinationOptions = objDiskOpts;

			//导出文件格式
			string strfmt = ddlFileExt.SelectedItem.Value;
			switch( ddlFileExt.SelectedItem.Value )
			{
				case "doc":
					source.ExportOptions.ExportFormatType = ExportFormatType.WordForWindows;
					break;
				case "htm3.2":         
					strfmt = "htm";
					source.ExportOptions.ExportFormatType = ExportFormatType.HTML32;
					break;
				case "htm4.0":
					strfmt = "htm";
					source.ExportOptions.ExportFormatType = ExportFormatType.HTML40;
					break;
				case "pdf":
					source.ExportOptions.ExportFormatType = ExportFormatType.PortableDocFormat;
					break;
				case "rtf":
					source.ExportOptions.ExportFormatType = ExportFormatType.RichText;
					break;
				case "xls":
					source.ExportOptions.ExportFormatType = ExportFormatType.Excel;
					
					break;
			}

			string strVirtualFilePath = GetOutputDestFilePath(strfmt);
			objDiskOpts.DiskFileName = Server.MapPath( strVirtualFilePath ); 
			//注意:对于html文件而言此步必须执行.需要为html的内嵌图片生成的路径
			if( strfmt == "htm" )
			{
				HTMLFormatOptions htmlFormatOptions = new HTMLFormatOptions();   
				// Crystal writes the HTML into the base folder under this name; for a physical
				// path ending in _DB\7.htm that is 7.htm inside the _DB folder.
				htmlFormatOptions.HTMLFileName = System.IO.Path.GetFileName( objDiskOpts.DiskFileName );
				htmlFormatOptions.UsePageRange = false;
				htmlFormatOptions.HTMLBaseFolderName = System.IO.Path.GetDirectoryName( objDiskOpts.DiskFileName );
				htmlFormatOptions.HTMLHasPageNavigator = true;
				htmlFormatOptions.HTMLEnableSeparatedPages = true;
				source.ExportOptions.FormatOptions = htmlFormatOptions;

			}
			source.Export();
			lblOutputFile.Text = "<a rel='右键单击可将文件下载保存' href=" + strVirtualFilePath + ">&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp请点击下载...</a>";

		}

		/// <summary>
		/// 生成带扩展名的单调文件名
		/// </summary>
		/// <param name="strExt"></param>
		/// <returns></returns>
		private string GetOutputDestFilePath( string strExt )
		{
			// TrimEnd keeps a root application from producing a double slash: "/" gives
			// "/DataTransformService/_DB/" and "/app" gives "/app/DataTransformService/_DB/".
			string FileNamePath=Request.ApplicationPath.TrimEnd('/') + "/DataTransformService/_DB/";

			// The lock makes reading, incrementing and using the counter one step across requests;
			// the first call gets 0, so the third call, with pdf, gives .../2.pdf. The counter
			// lives in Application state and starts again at 0 when the application restarts.
			Application.Lock();
			if( Application["nDTSCounter"] == null )
			{
				Application["nDTSCounter"] = 0;
			}
			else
			{
				Application["nDTSCounter"] = ( (int)( Application["nDTSCounter"] ) + 1 );
			}
			FileNamePath = FileNamePath + Application["nDTSCounter"].ToString() + "." + strExt;
			Application.UnLock();
			return FileNamePath;
		}
	}
}
