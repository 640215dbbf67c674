-- CommonUtility/FlsUtility (通用筛选/搜索对话框): the message text Common_Filter shows (GetMessage(2026))
-- when a condition other than 等于 is joined with NULL.

INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (2026, N'只有“等于”条件可以与 NULL 比较，请重新选择条件或内容！', N'通用筛选')
GO
