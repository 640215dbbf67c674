<%@ Page language="c#" Codebehind="DoubleFormFrame.aspx.cs" AutoEventWireup="false" Inherits="brametra.CommonUtility.comInterface.DoubleFormFrame" %>
