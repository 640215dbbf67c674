/*
 * Forum permission kinds, numbered from 0 for View to 4 for Delete.
 */
namespace brametra.Office.Communion.Forum
{
	public enum ForumAuthority : int
	{
		View,
		Write,
		Reply,
		Edit,
		Delete
	}
}
