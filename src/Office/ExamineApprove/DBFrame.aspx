<%@ Page language="c#" Codebehind="DBFrame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.DBFrame" %>
