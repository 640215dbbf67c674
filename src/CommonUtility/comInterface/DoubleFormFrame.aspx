<%@ Page language="c#" Codebehind="DoubleFormFrame.aspx.aspx.cs" AutoEventWireup="false" Inherits="brametra.CommonUtility.comInterface.DoubleFormFrame" %>
