// 主框架（MainFrame.aspx）菜单图标的客户端行为：Thumb.ascx.cs 给每个图标的 DIV 写上
// menuNo、parentMenuNo、isLeaf、enabled、navigateUrl、dialogWidth、dialogHeight、isDialogOpenMax、
// imageWidth、imageHeight 属性，并为 IE 指定 behavior:url(Thumb.htc)。这里在任何浏览器中做同样的事：
// 排列并显示图标；单击选中并在下方 detail 框架显示说明；双击打开菜单（最底层菜单在新窗口打开页面，
// 其余进入下级菜单并同步左边的菜单树）。
var Thumb_nColumnWidth=100;
var Thumb_nRowHeight=110;

function Thumb_GetAll()
{
	var rgThumb=new Array();
	var rgDiv=document.getElementsByTagName('DIV');
	for(var i=0;i<rgDiv.length;i++)
	{
		if(rgDiv[i].getAttribute('menuNo')!=null)
			rgThumb[rgThumb.length]=rgDiv[i];
	}
	return rgThumb;
}

function Thumb_Part(oDiv,sPart)
{
	return document.getElementById(oDiv.id.substring(0,oDiv.id.length-'_theDiv'.length)+'_'+sPart);
}

function Thumb_Layout()
{
	var rgThumb=Thumb_GetAll();
	var nWidth=document.body.clientWidth>0?document.body.clientWidth:400;
	var nColumns=Math.max(1,Math.floor((nWidth-20)/Thumb_nColumnWidth));
	for(var i=0;i<rgThumb.length;i++)
	{
		var oDiv=rgThumb[i];
		var oImage=Thumb_Part(oDiv,'theImage');
		var oLabel=Thumb_Part(oDiv,'theLabel');
		var nImageWidth=parseInt(oDiv.getAttribute('imageWidth'));
		var nImageHeight=parseInt(oDiv.getAttribute('imageHeight'));
		if(isNaN(nImageWidth)) nImageWidth=64;
		if(isNaN(nImageHeight)) nImageHeight=64;
		oDiv.style.left=(20+(i%nColumns)*Thumb_nColumnWidth)+'px';
		oDiv.style.top=(20+Math.floor(i/nColumns)*Thumb_nRowHeight)+'px';
		oDiv.style.width=(Thumb_nColumnWidth-10)+'px';
		oDiv.style.height=(Thumb_nRowHeight-10)+'px';
		oDiv.style.cursor='pointer';
		oDiv.style.textAlign='center';
		oDiv.style.visibility='visible';
		if(oImage!=null)
		{
			oImage.style.width=nImageWidth+'px';
			oImage.style.height=nImageHeight+'px';
			oImage.style.left=Math.floor((Thumb_nColumnWidth-10-nImageWidth)/2)+'px';
		}
		var oMask=Thumb_Part(oDiv,'theMask');
		var oShadow=Thumb_Part(oDiv,'theShadow');
		if(oMask!=null)
		{
			oMask.style.width=nImageWidth+'px';
			oMask.style.height=nImageHeight+'px';
			oMask.style.left=oImage.style.left;
			oMask.style.opacity='0.5';
		}
		if(oShadow!=null)
		{
			oShadow.style.width=nImageWidth+'px';
			oShadow.style.height=nImageHeight+'px';
			oShadow.style.left=oImage.style.left;
			oShadow.style.opacity='0.5';
		}
		if(oLabel!=null)
		{
			oLabel.style.width=(Thumb_nColumnWidth-10)+'px';
			oLabel.style.fontSize='10pt';
			if(oDiv.getAttribute('enabled')=='False')
				oLabel.style.color='gray';
		}
		oDiv.onclick=Thumb_OnClick;
		oDiv.ondblclick=Thumb_OnDblClick;
	}
}

function Thumb_Select(oDiv)
{
	if(typeof(MenuImageButton_Reset)=='function')
	{
		try{ MenuImageButton_Reset(); }catch(e){}
	}
	var oMask=Thumb_Part(oDiv,'theMask');
	var oShadow=Thumb_Part(oDiv,'theShadow');
	var oLabel=Thumb_Part(oDiv,'theLabel');
	if(oMask!=null) oMask.style.visibility='visible';
	if(oShadow!=null) oShadow.style.visibility='visible';
	if(oLabel!=null)
	{
		oLabel.style.background='Highlight';
		oLabel.style.color='HighlightText';
	}
}

function Thumb_OnClick()
{
	Thumb_Select(this);
	var oDetail=window.parent.frames['detail'];
	if(oDetail!=null)
		oDetail.location='DisplayDetail.aspx?nParentMenuID='+this.getAttribute('parentMenuNo')+'&nSelectedMenuID='+this.getAttribute('menuNo');
}

function Thumb_OnDblClick()
{
	if(this.getAttribute('enabled')=='False')
		return;
	if(this.getAttribute('isLeaf')=='True')
	{
		var sUrl=this.getAttribute('navigateUrl');
		if(sUrl==null || sUrl=='')
			return;
		if(this.getAttribute('isDialogOpenMax')=='True')
		{
			window.open(sUrl,'_blank','height='+screen.availHeight+',width='+screen.availWidth+',left=0,top=0,directories=no,location=no,menubar=no,resizable=yes,titlebar=no,toolbar=no');
		}
		else
		{
			var nWidth=parseInt(this.getAttribute('dialogWidth'));
			var nHeight=parseInt(this.getAttribute('dialogHeight'));
			if(isNaN(nWidth)) nWidth=600;
			if(isNaN(nHeight)) nHeight=450;
			var sFeatures='width='+nWidth+',height='+nHeight+',directories=no,scrollbars=yes,location=no,menubar=no,status=no,toolbar=no,resizable=yes';
			sFeatures+=',left='+Math.floor((screen.availWidth-12-nWidth)/2)+',top='+Math.floor((screen.availHeight-nHeight)/2);
			window.open(sUrl,'_blank',sFeatures);
		}
	}
	else
	{
		var oContents=window.parent.frames['contents'];
		try
		{
			oContents.document.getElementById('nSelectMenuID').value=this.getAttribute('menuNo');
			oContents.ExpandAndSelect();
		}
		catch(e)
		{
		}
		document.location='MainFrame.aspx?nParentMenuID='+this.getAttribute('menuNo');
	}
}

if(window.addEventListener)
	window.addEventListener('load',Thumb_Layout,false);
else
	window.attachEvent('onload',Thumb_Layout);
