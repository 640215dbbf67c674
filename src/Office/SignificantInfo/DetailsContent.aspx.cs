/*
 * Shows one major event from 协同办公_重大事件 as read-only labels, using the key from the EventNO request
 * value. GetEventInfo returns null when no row matches, and Page_Load then leaves the labels
 * empty.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls ;

namespace brametra.Office.SignificantInfo
{
	/// <summary>
	/// Summary description for DetailsContent.
	/// </summary>
	public class DetailsContent : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbeSubject;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label LbeWriter;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label LbeTime;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label LbeGrade;
		protected System.Web.UI.WebControls.Label LbeContent;		
		protected DBZenberia f_database = new DBZenberia() ;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without EventNO the page renders with empty labels. A non-numeric EventNO makes
			// int.Parse throw.
			if (Request["EventNO"] == null)
			{
				return ;
			}

			DataTable theDataTable ;
			theDataTable = GetEventInfo(int.Parse(Request["EventNO"])) ;

			if (theDataTable != null)
			{
				// Stored text is HTML-encoded before it goes into the labels, so any markup in the
				// data appears as literal text.
				lbeSubject.Text = "<center>" + HttpUtility.HtmlEncode(theDataTable.Rows[0]["主题"].ToString()) + "<center>";
				LbeTime.Text = HttpUtility.HtmlEncode(theDataTable.Rows[0]["发生时间"].ToString());
				LbeWriter.Text = HttpUtility.HtmlEncode(theDataTable.Rows[0]["记录人"].ToString());
				LbeContent.Text = "   " + HttpUtility.HtmlEncode(theDataTable.Rows[0]["内容"].ToString());
				// 密级程度 values 1, 2 and 3 map to the three classification marks; any other value
				// leaves LbeGrade unchanged.
				switch(theDataTable.Rows[0]["密级程度"].ToString())
				{
					case "1":
						LbeGrade.Text = "※秘密※";
						break;
					case "2":
						LbeGrade.Text = "☆机密☆";
						break;
					case "3":
						LbeGrade.Text = "★绝密★";
						break;
				}
			}
		}

		/// <summary>
		/// Page_Load reads Rows[0] and relies on this method returning null for an empty result.
		/// The int parameter keeps the concatenated key numeric.
		/// </summary>
		private DataTable GetEventInfo(int EventNO)
		{
			string sSQL ;

			sSQL = "SELECT * FROM 协同办公_重大事件 WHERE 事件编号=" + EventNO  ; 
			f_database.ExecuteSelectCommand(sSQL,"mumbaby") ; 
			if (f_database.theDataSet.Tables["mumbaby"].Rows.Count == 0)
			{
				return null ;
			}
			return f_database.theDataSet.Tables["mumbaby"] ;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
