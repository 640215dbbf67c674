/*
 * Backs the messenger client with web methods for presence, contacts and room messages. Presence
 * and contact lists live in two static DataTables shared by every request in the application.
 * theDTContact is loaded once from 协同办公_用户关系; theDTUser starts empty and fills as users poll.
 * GetContactList doubles as a heartbeat that stamps 请求时间, and MomentlyState marks stale users
 * offline, so a client stays online only while it keeps polling. Every access to either table
 * locks that table, while chat lines and invitations go straight to the database through
 * DBZenberia.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Services;

namespace brametra.Office.Communion.Messenger
{
	/// <summary>
	/// Summary description for ChatWebService.
	/// </summary>
	public class ChatWebService : System.Web.Services.WebService
	{
		/// <summary>
		/// One contact as returned to the client; state is "online", "offline" or whatever text
		/// ChangeState last stored for that user.
		/// </summary>
		public struct ContactInfo
		{
			public string name;
			public string state;
			public string relation;
		};

		/// <summary>
		/// One chat line; content and sender are empty in the placeholder GetMessage returns for a
		/// year part of "1900".
		/// </summary>
		public struct Message
		{
			public string content;
			public System.DateTime time;
			public string sender;
		}


		/// <summary>
		/// GetMessage reads its result table from this instance's theDataSet after the select.
		/// </summary>
		protected  DBZenberia m_database=new DBZenberia();
		/// <summary>
		/// Static initialisers run once per application domain. The contact table is a database
		/// snapshot that DeleteContact, ChangeContactRelation and AddContact edit in place.
		/// </summary>
		public static System.Data.DataTable theDTContact = InitDataTable.Contact();
		/// <summary>
		/// Columns 用户, 状态 and 请求时间 come from InitDataTable.UserState.
		/// </summary>
		public static System.Data.DataTable theDTUser = InitDataTable.UserState();

		public ChatWebService()
		{
			//CODEGEN: This call is required by the ASP.NET Web Services Designer
			InitializeComponent();
		}

		#region Component Designer generated code
		
		//Required by the Web Services Designer 
		private IContainer components = null;
				
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);		
		}
		#endregion

		/// <summary>
		/// Doubles every single quote so the value stays inside a quoted SQL literal, for example
		/// it's becomes it''s; null passes through as null.
		/// </summary>
		private static string EscapeSql( string value )
		{
			return value == null ? null : value.Replace("'", "''");
		}
		
		[WebMethod]
		public ContactInfo[] GetContactList( string userID )
		{
			System.Data.DataTable dtTemp = theDTUser;
			System.Data.DataRow[] drFind;
			System.Data.DataRow dr;
			// Under the user-table lock, this refreshes the caller's heartbeat and promotes
			// offline to online. A first-time caller gets a new online row instead.
			lock( theDTUser )
			{
				drFind = dtTemp.Select("用户 = '"+userID+"'");
				if( drFind.Length > 0 )
				{
					dr = drFind[0];
					dr["请求时间"] = System.DateTime.Now;
					if( dr["状态"].ToString() == "offline" )		// currently get message
					{
						dr["状态"] = "online";
					}
				}
				else
				{
					dr = dtTemp.NewRow();
					dr["用户"] = userID;
					dr["状态"] = "online";
					dr["请求时间"] = System.DateTime.Now;
					dtTemp.Rows.Add(dr);
				}
			}

			// Clone copies only the schema; the caller's contact rows are copied into it so the
			// loop below can read them after the lock on the shared table is released.
			lock( theDTContact )
			{
				dtTemp = theDTContact.Clone();

				foreach( System.Data.DataRow drFetch in theDTContact.Select(" 用户 = '"+userID+"'") )
				{
					object [] objs = drFetch.ItemArray;
					dr = dtTemp.NewRow();
					dr.ItemArray = objs;
					dtTemp.Rows.Add(dr);
				}
			}

			// Each contact starts offline and takes the 状态 of any theDTUser row with the same
			// name, the last match winning; a contact who has never polled stays offline.
			ContactInfo [] info = new ContactInfo[dtTemp.Rows.Count];
			for( int i = 0; i < info.Length; i ++ )
			{
				info[i].name = (string)dtTemp.Rows[i]["联系人"];
				info[i].state = "offline";
				lock( theDTUser )
				{
					for( int j = 0; j < theDTUser.Rows.Count; j ++ )
					{
						if( theDTUser.Rows[j]["用户"].ToString() == info[i].name )
						{
							info[i].state = (string)theDTUser.Rows[j]["状态"];
						}
					}
				}
				info[i].relation = (string)dtTemp.Rows[i]["关系"];
			}	
			// Clears only the private copy; the shared contact table is untouched.
			dtTemp.Clear();

			return info;
		}

		/// <summary>
		/// Overwrites 状态 only for a user already in theDTUser; a user who has never called
		/// GetContactList is ignored. The next GetContactList turns "offline" back into "online".
		/// </summary>
		[WebMethod]
		public void ChangeState( string userID, string state )
		{
			System.Data.DataTable dtTemp = theDTUser;
			System.Data.DataRow[] drFind;
			lock( theDTUser )
			{
				drFind = dtTemp.Select(" 用户 = '"+userID+"'");
				if( drFind.Length > 0 )
				{
					(drFind[0])["状态"] = state;
				}
			}
		}

		/// <summary>
		/// Writes a Z-type short message naming ChatRoom, stamped with the server time as text.
		/// Chat.aspx treats the newest such row for the receiver as an invitation.
		/// </summary>
		[WebMethod]			
		public void SendNote( string sender, string receiver, string message , string ChatRoom)
		{
			string strSQLCommand = @"insert into 协同办公_短信息表(发送者, 接受者, 短信类型, 短信内容, 发送时间,  聊天室) values ('{0}','{1}','Z','{2}','{3}','{4}')";
			string sqlCommandString = string.Format(strSQLCommand,
				EscapeSql(sender),
				EscapeSql(receiver),
				EscapeSql(message),
				System.DateTime.Now.ToString(),
				EscapeSql(ChatRoom));
			DBZenberia database = new DBZenberia();
			database.ExecuteModifyCommand(sqlCommandString);
		}

		/// <summary>
		/// Appends one chat line stamped with the server time; GetMessage leaves it out for the
		/// same sender.
		/// </summary>
		[WebMethod]			
		public void SendMessage( string sender, string chatRoom , string message )
		{
			string SQL = "INSERT INTO [协同办公_即时信息] (发送方, 聊天室, 内容, 时间) VALUES (N'{0}', N'{1}', '{2}', '{3}')"; 
			string sqlCommandString=string.Format(SQL,EscapeSql(sender),EscapeSql(chatRoom),EscapeSql(message),System.DateTime.Now);
			m_database.ExecuteInsertCommand(sqlCommandString);
		}

		/// <summary>
		/// dateTime must hold six dash-separated parts (year, month, day, hour, minute, second),
		/// which are rejoined as "y-m-d h:m:s" and parsed; fewer parts throw
		/// IndexOutOfRangeException. The result is the lines in chatRoom newer than that instant
		/// whose 发送方 differs from sender or is null, ordered by 时间.
		/// </summary>
		[WebMethod]			
		public Message[] GetMessage( string sender, string dateTime, string chatRoom )
		{
			string [] strs = dateTime.Split('-');

			System.DateTime dtLast = System.DateTime.Parse(strs[0]+"-"+strs[1]+"-"+strs[2]+" "+strs[3]+":"+strs[4]+":"+strs[5]);
			
			Message[] msgs = new Message[1];

			// A year part of "1900" skips the query and returns one message with empty content and
			// sender and the current server time.
			if( strs[0] != "1900" )
			{
				string strSQLExecute;
				strSQLExecute = string.Format("SELECT 发送方,内容, 时间 FROM [协同办公_即时信息] WHERE (聊天室 = N'{0}') and (发送方 <> '{1}' or 发送方 is null)  AND (时间 > '{2}' )  ORDER BY 时间",EscapeSql(chatRoom),EscapeSql(sender),dtLast.ToString());
				m_database.ExecuteSelectCommand(strSQLExecute, "result" );	
				System.Data.DataTable dtTemp = m_database.theDataSet.Tables["result"];
				// Replaces the one-element default; when there are no newer lines the result is an
				// empty array.
				msgs = new Message[dtTemp.Rows.Count];

				for( int i = 0; i < dtTemp.Rows.Count; i ++ )
				{
					msgs[i].content = (string)dtTemp.Rows[i]["内容"];
					// The casts need 内容 and 时间 to be non-null, while 发送方 goes through ToString, so
					// a database null becomes an empty string.
					msgs[i].time = (System.DateTime)dtTemp.Rows[i]["时间"];
					msgs[i].sender = dtTemp.Rows[i]["发送方"].ToString();
				}
				// Empties the result table held in m_database's data set once the values have been
				// copied out.
				dtTemp.Clear();
			}
			else
			{
				msgs[0].content = "";
				msgs[0].time = System.DateTime.Now;
				msgs[0].sender = "";
			}

			return msgs;
		}

		/// <summary>
		/// Deletes the relation in the database first, then removes the first matching cached row
		/// so that later GetContactList calls stop returning it.
		/// </summary>
		[WebMethod]
		public void DeleteContact( string userID, string contactID )
		{
			string strSQLCommand = "DELETE FROM 协同办公_用户关系 WHERE (用户 = N'{0}') AND (联系人 = N'{1}')";

			string sqlCommandString = string.Format(strSQLCommand,
				EscapeSql(userID),
				EscapeSql(contactID));
			m_database.ExecuteDeleteCommand(sqlCommandString);

			System.Data.DataTable dtTemp = theDTContact;
			lock( theDTContact )
			{
				System.Data.DataRow[] drFindTarget = dtTemp.Select(" 用户 = '"+userID+"' and 联系人 = '"+contactID+"'");
				if( drFindTarget.Length > 0 )
				{
					dtTemp.Rows.Remove(drFindTarget[0]);
				}
			}
		}

		[WebMethod]
		public void ChangeContactRelation( string userID, string contactID, string relation )
		{
			string strSQLCommand = "UPDATE 协同办公_用户关系 SET 关系 = N'{0}' WHERE (用户 = N'{1}') AND (联系人 = N'{2}')";

			// relation arrives URL-encoded and is decoded once, so the database and the cache
			// receive the same text.
			relation = this.Server.UrlDecode(relation);

			string sqlCommandString = string.Format(strSQLCommand,
				EscapeSql(relation),
				EscapeSql(userID),
				EscapeSql(contactID));
			m_database.ExecuteModifyCommand(sqlCommandString);

			System.Data.DataTable dtTemp = theDTContact;
			lock( theDTContact )
			{
				System.Data.DataRow[] drs = dtTemp.Select(" 用户 = '"+userID+"' and 联系人 = '"+contactID+"'");
				if( drs.Length > 0 )
				{
					drs[0]["关系"] = relation;
				}
			}
		}
		
		/// <summary>
		/// Adds the pair to the shared contact table, so GetContactList returns it at once; this
		/// method issues no database command.
		/// </summary>
		[WebMethod]
		public void AddContact( string userID, string contactID, string relation )
		{
			System.Data.DataTable dtTemp = theDTContact;
			lock( theDTContact )
			{
				System.Data.DataRow dr = dtTemp.NewRow();
				dr["用户"] = userID;
				dr["联系人"] = contactID;
				dr["关系"] = relation;
				dtTemp.Rows.Add(dr);
			}
		}

		/// <summary>
		/// Marks offline every user whose last GetContactList call is more than 3 * 5 = 15 seconds
		/// old: a 16-second gap goes offline, exactly 15 does not. Rows are never removed, so a
		/// returning user is found again and set online.
		/// </summary>
		public static void MomentlyState()
		{
			lock( theDTUser )
			{
				for( int i = 0; i < theDTUser.Rows.Count; i ++ )
				{
					System.TimeSpan tsBetween = System.DateTime.Now - (System.DateTime)theDTUser.Rows[i]["请求时间"];
					if( tsBetween.TotalSeconds > ( 3 * 5 ) )
					{
						theDTUser.Rows[i]["状态"] = "offline";
					}
				}
			}
		}
	}

	public class InitDataTable
	{
		// 初始化时需要查询数据库的表格
		public static System.Data.DataTable Contact()
		{
			DBZenberia database = new DBZenberia(); 
			// Loads every relation row at once into table "db" of a new DBZenberia and returns
			// that table.
			database.ExecuteSelectCommand("SELECT 用户, 联系人, 关系, 状态  FROM 协同办公_用户关系","db" );	
			return database.theDataSet.Tables["db"];
		}

		// 从程序中附加的表格
		public static System.Data.DataTable UserState()
		{
			// Starts with no rows; GetContactList adds one per polling user.
			System.Data.DataTable dtState = new System.Data.DataTable();//在内存中建表
			dtState.Columns.Add(new System.Data.DataColumn("用户",System.Type.GetType("System.String")));	
			dtState.Columns.Add(new System.Data.DataColumn("状态",System.Type.GetType("System.String")));	
			dtState.Columns.Add(new System.Data.DataColumn("请求时间",System.Type.GetType("System.DateTime")));	
			return dtState;
		}
	}
}
