<%@ Page language="c#" Codebehind="Frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.Frame" %>
