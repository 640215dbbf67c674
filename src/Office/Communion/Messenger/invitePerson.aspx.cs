/*
 * Lists the users currently online so the user can invite one of them into the room held in
 * hidChatRoom. On the first load it copies ChatWebService.theDTUser, keeps only online rows and
 * the 用户 column, and binds the result to DataGridPro1. A double-click sends an empty Z-type note
 * through SendNote, which Chat.aspx later reads as an invitation, and then closes the window.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using brametra.CustomControl;

namespace brametra.office.Communion.Messenger
{
	/// <summary>
	/// Summary description for invitePerson.
	/// </summary>
	public class invitePerson : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidChatRoom;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 双击事件
			this.DataGridPro1.OnDblClick+=new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			if (!Page.IsPostBack)
			{
				// 删除“离线”用户
				System.Data.DataTable dt;
				lock( brametra.Office.Communion.Messenger.ChatWebService.theDTUser )
				{
					// The copy is taken under the same lock the web service uses; filtering then
					// works only on this private copy.
					dt = brametra.Office.Communion.Messenger.ChatWebService.theDTUser.Copy();
				}
				for( int i = 0; i < dt.Rows.Count; i ++ )
				{
					if( dt.Rows[i]["状态"].ToString() != "online" )
					{
						// Stepping i back after RemoveAt stops the row that slid into position i
						// from being skipped.
						dt.Rows.RemoveAt(i);
						i --;
					}
				}
				// Removing index 1 twice drops 状态 and then 请求时间, leaving only 用户.
				dt.Columns.RemoveAt(1);
				dt.Columns.RemoveAt(1);
				// 在DataGrid中显示用户名
				DataGridPro1.bAutoGenerateColumns = true;
				DataGridPro1.DataSource = dt;
				DataGridPro1.DataBind();
			}
		}

		#region 双击事件
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int iFirstSelectedIndex = this.DataGridPro1.GetFirstSelectedItemIndex();
			// Cell 0 is the 用户 column, the only one left after the removals.
			string userID = DataGridPro1.theDataGrid.Items[iFirstSelectedIndex].Cells[0].Text;
			brametra.Office.Communion.Messenger.ChatWebService ws = new brametra.Office.Communion.Messenger.ChatWebService();
			ws.SendNote(Session["uid"].ToString(),userID,"",this.hidChatRoom.Value);
			JSUtil.CloseWindow(this);
		}
		#endregion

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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
