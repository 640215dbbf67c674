<%@ Page language="c#" Codebehind="comFrame.aspx.cs" AutoEventWireup="false" Inherits="brametra.CommonUtility.comInterface.comFrame" %>
