<%@ WebService Language="c#" Codebehind="ChatWebService.asmx.cs" Class="brametra.Office.Communion.Messenger.ChatWebService" %>
