<%@ WebService Language="c#" Codebehind="forumNo.asmx.cs" Class="brametra.office.SysManage.forum.forumNo" %>
