/*
 * Grants forum actions from one numeric level per user and forum, read from 协同办公_用户权限; the level
 * is 0 when no row exists.
 */
using System;
using System.Data;

namespace brametra.Office.Communion.Forum
{
	/// <summary>
	/// 权限验证
	/// </summary>
	public class ForumAuthentication
	{
		public ForumAuthentication()
		{
		}

		// 权限判断
		public static bool Authenticate(string userID,int forumNO,string authorID,ForumAuthority authority)
		{
			// 获得此用户的权限等级
			int authorityLevel = GetUserAuthority(userID,forumNO);
			
			// View needs a level above 0, and Reply and Write above 1. Edit needs above 1 and the
			// author only. Delete needs above 1 for the author, or above 2 for anyone. For
			// example, level 2 may edit its own article but cannot delete another user's.
			if(authority == ForumAuthority.View)
			{
				if(authorityLevel > 0)
				{
					return true;
				}
				return false;
			}
			if(authority == ForumAuthority.Edit)
			{
				if(userID == authorID && authorityLevel > 1)		// 如果是作者本人，可以编辑自己的文章
				{
					return true;
				}
				return false;
			}
			if(authority == ForumAuthority.Delete)
			{
				if(userID == authorID && authorityLevel > 1)//如果是作者本人，可以删除自己的文章
				{
					return true;
				}
				if(authorityLevel > 2)			// 如果权限高于写，可以删除别人的文章
				{
					return true;
				}
				return false;
			}
			if(authority == ForumAuthority.Reply)
			{
				if(authorityLevel > 1)			// 如果权限高于读，可以留言
				{
					return true;
				}
				return false;
			}
			if(authority == ForumAuthority.Write)
			{
				if(authorityLevel > 1)			// 如果权限高于读，可以发表新文章
				{
					return true;
				}
				return false;
			}
			return false;
		}

		// 根据用户帐号和版面帐号，获得用户对此版面的权限等级
		public static int GetUserAuthority(string userID,int forumNO)
		{
			DBZenberia dbZenberia = new DBZenberia();

			string strCmdText = string.Format("SELECT 权限 FROM [协同办公_用户权限] WHERE (用户帐号 = N'{0}') AND (版面编号 = {1})",
				userID == null ? null : userID.Replace("'","''"),forumNO);

			dbZenberia.ExecuteSelectCommand(strCmdText,"result");
			DataTable dtTemp = dbZenberia.theDataSet.Tables["result"];
			if(dtTemp.Rows.Count > 0)
			{
				// The 权限 value must be a 32-bit integer for this cast; with several matching rows,
				// the first one wins.
				return (int)dtTemp.Rows[0][0];
			}
			return 0;
		}
	}
}
