<%@ Page language="c#" Codebehind="MyFrame.aspx.cs" AutoEventWireup="false" Inherits="brametra.CommonUtility.comInterface.MyFrame" %>
