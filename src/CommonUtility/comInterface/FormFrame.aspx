<%@ Page language="c#" Codebehind="FormFrame.aspx.cs" AutoEventWireup="false" Inherits="brametra.CommonUtility.comInterface.FormFrame" %>
