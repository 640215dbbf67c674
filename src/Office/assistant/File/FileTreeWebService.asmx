<%@ WebService Language="c#" Codebehind="FileTreeWebService.cs" Class="brametra.Office.assistant.File.FileTreeWebService" %>
