/*
 * Static string helpers for a forum's web output. They measure and truncate text by display width,
 * split vote text into options, join collections into one string and screen names against a
 * configured word list. They also encode posts for display and back, strip tags, hash strings, and
 * turn UBB bracket codes into HTML. FormatPost and FormatPostDeCode chain HtmlEncode or HtmlDecode
 * with the bad-word helpers, whose one-argument forms read their word lists from
 * Globals.SysConfig(). The HTML helpers read HttpContext.Current, so they need an active web
 * request. UBB drives one RegExp object through an ordered series of Pattern and Replace steps,
 * each rewriting the output of the step before it.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using DorraRo.Components.Utility;

namespace DorraRo.Components
{
	/// <summary>
	/// 格式化字符串辅助类
	/// </summary>
	public class Formatter
	{
		/// <summary>
		/// Chooses the board icon file name from the board's lock state.
		/// </summary>
		public static string StatusBoardIcon(Board B)
		{
			if (B.IsLock)
			{
				return "Lock_forum.gif";
			}
			else
			{
				return "Red_forum.gif"; 
			}
		}

		public static string ReadMessageIcon(UserMessage U)
		{
			if (U.IsRead)
			{
				return "Topic_OpenReplies.gif";
			}
			else
			{
				return "Topic_OpenReplies.gif"; 
			}
		}
		/// <summary>
		/// Counts display width: characters above 127 count as two, all others as one, so "ab中"
		/// measures 4. A null argument throws, because the loop reads the string directly.
		/// </summary>
		public static int Length(string Str)
		{
			int Result= 0;
			foreach(char c in Str)
			{
				if (c>127)
					Result += 2;
				else
					Result ++;
			}
			return Result;
		}
		/// <summary>
		/// Walks the characters, summing widths as Length does, and cuts at the first character
		/// that pushes the sum past Length, then appends "...". Strings that fit are returned
		/// unchanged, and null or empty input yields "". Example: Left("ab中文", 4) reaches 4 at 中
		/// and passes it at 文 with Index 3, giving "ab中...".
		/// </summary>
		public static string Left(string Str, int Length)
		{
			if (Str == null || Str == "")
				return "";
			else
			{
				int StrLength =0;
				int Index = 0;
				foreach(char c in Str)
				{
					if (c>127)
						StrLength += 2;
					else
						StrLength ++;
					// Index still points at the overflowing character, so Substring keeps only the
					// characters before it.
					if (StrLength > Length)
					{
						Str = Str.Substring(0, Index) + "...";
						break;
					}
					Index ++ ;
				}
				return Str;
			}
		}
		

		/// <summary>
		/// The whole text is HTML-encoded first, so every option is stored encoded and its spaces
		/// are already &amp;nbsp; before Trim runs. Splitting on both CR and LF leaves empty pieces
		/// between them, which are dropped: "A\r\nB" splits into "A", "" and "B" and yields A and
		/// B.
		/// </summary>
		public static ArrayList ToVoteOptions(string rawVoteOptions)
		{
			rawVoteOptions = HtmlEncode(rawVoteOptions);
			char[] splitChar = new char[] {'\r','\n'};
			ArrayList options = new ArrayList();
			foreach (string op in rawVoteOptions.Split(splitChar))
			{
				if (op.Trim() != string.Empty)
				{
					options.Add(op.Trim());
				}
			}
			return options;
		}

		/// <summary>
		/// 将任意集合分割为s隔开的多个值的字符串
		/// </summary>
		/// <param name="collection">任意集合</param>
		/// <param name="delimiter">分割符s</param>
		/// <returns>结果字符串</returns>
		public static string ToDelimitedString(ICollection collection,string delimiter)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Only Hashtable (its keys), ArrayList and string[] are read; any other collection
			// yields an empty string.
			if (collection is Hashtable)
			{
				foreach (object o in ((Hashtable)collection).Keys)
					sb.Append(o.ToString() + delimiter);
			}
			if (collection is ArrayList)
			{
				foreach (object o in (ArrayList)collection)
					sb.Append(o.ToString() + delimiter);
			}
			if (collection is string[])
			{
				foreach (string o in (string[])collection)
					sb.Append(o + delimiter);
			}			
			// Convert.ToChar accepts only a one-character delimiter string and throws on any other
			// length. TrimEnd then removes every trailing delimiter character, so "a" and "b" with
			// "," become "a,b," and then "a,b".
			return sb.ToString().TrimEnd(System.Convert.ToChar(delimiter));
		}

		/// <summary>
		/// 检测字符串是否里面有不能使用的字符
		/// </summary>
		/// <param name="RegName">被检查的字符串</param>
		/// <returns>true 存在不能使用的字符，false 合法</returns>
		public static bool HasUnRegWords(string RegName)
		{
			// Uses the comma-separated word list from the system configuration.
			string UnRegWords = Globals.SysConfig().UnRegWords;
			return HasUnRegWords(RegName,UnRegWords);
		}

		/// <summary>
		/// 检测字符串是否里面有不能使用的字符
		/// </summary>
		/// <param name="RegName">被检查的字符串</param>
		/// <param name="UnRegWords">不能使用的字符，逗号分开</param>
		/// <returns>true 存在不能使用的字符，false 合法</returns>
		public static bool HasUnRegWords(string RegName, string UnRegWords)
		{
			// Lower-cases both sides and tests each non-blank entry with IndexOf, so a name such
			// as "SuperAdmin" matches the entry "admin". A blank name or an empty list returns
			// false.
			if (IsNullorEmpty(RegName))
				return false;
			string[] S;
			string s = UnRegWords;
			if (IsNullorEmpty(s))
				return false;
			S = s.Split(',');
			foreach (string str in S)
			{
				if (!IsNullorEmpty(str) && RegName.ToLower().IndexOf(str.ToLower())>-1)
					return true;
			}
			return false;
		}
		/// <summary>
		/// 格式帖子按照自己的要求输出到web页面上
		/// </summary>
		/// <param name="PostStr">字符串</param>
		/// <returns></returns>
		public static string FormatPost(string PostStr)
		{
			// Encoding runs before CRLF becomes "<br />", so the inserted tags are not escaped.
			// Bad-word masking runs last, on the encoded text. Null or whitespace-only input is
			// returned as it came.
			if (IsNullorEmpty(PostStr))
				return PostStr;
			PostStr = HtmlEncode(PostStr);
			PostStr = PostStr.Replace("\r\n","<br />");
			
			PostStr = FormatBadWords(PostStr);
			return PostStr;
		}
		/// <summary>
		/// 解码帖子按照自己的要求输出到web页面上
		/// </summary>
		/// <param name="PostStr">字符串</param>
		/// <returns></returns>
		public static string FormatPostDeCode(string PostStr)
		{
			// Undoes FormatPost in reverse order: "<br />" back to CRLF, then HTML decoding, then
			// replacement words back to the configured words.
			if (IsNullorEmpty(PostStr))
				return PostStr;
			PostStr = PostStr.Replace("<br />","\r\n");
			PostStr = HtmlDecode(PostStr);
			
			PostStr = FormatDeBadWords(PostStr);
			return PostStr;
		}
		/// <summary>
		/// 将帖子里被替换的敏感字符还原
		/// 根据系统配置的敏感词和替换词
		/// </summary>
		/// <param name="str">帖子内容</param>
		/// <returns></returns>
		public static string FormatDeBadWords(string str)
		{
			SysConfig Setting = Globals.SysConfig();
			return FormatDeBadWords(str, Setting.LeftBadWords, Setting.RightBadWords);
		}
		/// <summary>
		/// 将替换词还原为敏感词
		/// </summary>
		/// <param name="str">含有替换词的字符串</param>
		/// <param name="left">敏感词</param>
		/// <param name="right">敏感词替换后的字符串</param>
		/// <returns></returns>
		public static string FormatDeBadWords(string str, string left, string right)
		{
			// left and right are pipe-separated parallel lists, and pair i turns R[i] back into
			// L[i]. Blank input returns "" rather than the input itself.
			if ( IsNullorEmpty(str) )
				return "";
			string[] L, R;
			L = left.Split('|');
			R = right.Split('|');
			for (int i=0; i<L.Length; i++)
			{
				// Entries of L with no partner in R were masked as "*", so every "*" in the text
				// becomes that L entry.
				if (i > R.Length-1)
					str = str.Replace("*", L[i]);
				else
					if (R[i] != "")
						str = str.Replace(R[i], L[i]);
			}
				
			return str;
		}
		/// <summary>
		/// 将帖子里的敏感字符替换掉
		/// 根据系统配置的敏感词和替换词
		/// </summary>
		/// <param name="str">帖子内容</param>
		/// <returns></returns>
		public static string FormatBadWords(string str)
		{
			SysConfig Setting = Globals.SysConfig();
			return FormatBadWords(str, Setting.LeftBadWords, Setting.RightBadWords);
		}
		/// <summary>
		/// 将敏感词替换掉
		/// </summary>
		/// <param name="str">含有敏感词的字符串</param>
		/// <param name="left">敏感词</param>
		/// <param name="right">敏感词替换后的字符串</param>
		/// <returns></returns>
		public static string FormatBadWords(string str, string left, string right)
		{
			// Example: with left "a|b|c" and right "x|", R is ["x",""]. "a" becomes "x", "b" is
			// skipped because its replacement is empty, and "c" has no partner, so it becomes "*".
			// Pairs run in order, so later pairs also see text produced by earlier ones.
			if ( IsNullorEmpty(str) )
				return "";
			string[] L, R;
			L = left.Split('|');
			R = right.Split('|');
			for (int i=0; i<L.Length; i++)
			{
				if (i > R.Length-1)
					str = str.Replace(L[i], "*");
				else
					if (R[i] != "")
						str = str.Replace(L[i], R[i]);
			}	
			return str;
		}

		/// <summary>
		/// 将字符串进行html decode编码
		/// </summary>
		/// <param name="FormattedMessageSubject">要解码的字符串</param>
		/// <returns>解码后的字符串</returns>
		public static string HtmlDecode(string FormattedMessageSubject)
		{
			if (IsNullorEmpty(FormattedMessageSubject))
				return FormattedMessageSubject;
			// &nbsp; becomes a space before the server decode, mirroring HtmlEncode, which adds
			// &nbsp; after encoding.
			string result = FormattedMessageSubject.Replace("&nbsp;"," ");

			result = System.Web.HttpContext.Current.Server.HtmlDecode(result);
			return result;
		}
		/// <summary>
		/// 将字符串进行html编码
		/// </summary>
		/// <param name="FormattedMessageSubject">要编码的字符串</param>
		/// <returns>编码后的字符串</returns>
		public static string HtmlEncode(string FormattedMessageSubject)
		{
			if (IsNullorEmpty(FormattedMessageSubject))
				return FormattedMessageSubject;
			string result = System.Web.HttpContext.Current.Server.HtmlEncode(FormattedMessageSubject);
			// Spaces become &nbsp; so that runs of spaces keep their width in rendered HTML.
			result = result.Replace(" ","&nbsp;");

			return result;
		}
		/// <summary>
		/// 判断是否为空字符串
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static bool IsEmpty(string text)
		{
			if ( IsNullorEmpty(text) || text.Trim() == "" || text.Replace(" ", "").Replace("\r\n", "") == "")
				return true;
			return false;
		}

		/// <summary>
		/// 判断字符串是否为null或者为""
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static bool IsNullorEmpty(string text)
		{
			// Whitespace-only strings count as empty, so "   " returns true.
			if (text==null || text.Trim() == "" || text.Trim()==String.Empty)
				return true;
			return false;
		}
		public static string StripHtmlXmlTags(string content)
		{
			// Removes every run from "<" to the next ">", so "<b>hi</b>" becomes "hi". A lone "<"
			// with no later ">" stays.
			return Regex.Replace(content, @"<[^>]+>", "", RegexOptions.IgnoreCase|RegexOptions.Compiled); 
		}
		public static string StripScriptTags(string content)
		{
			// The lazy (.|\n)*? crosses line breaks but stops at the first closing tag, so each
			// script block is removed on its own.
			content =  System.Text.RegularExpressions.Regex.Replace(content,
				@"<script((.|\n)*?)</script>",
				"", RegexOptions.IgnoreCase|RegexOptions.Multiline);

			// Then drops the text "javascript: wherever it directly follows a double quote, so
			// href="javascript:x" becomes href=x".
			string result =  System.Text.RegularExpressions.Regex.Replace(content,
				@"""javascript:",
				"", RegexOptions.IgnoreCase|RegexOptions.Multiline);
			return result;
		}
		/// <summary>
		/// 将字符串加密
		/// </summary>
		/// <param name="Pass">要进行加密的字符串</param>
		/// <returns>加密后的字符串</returns>
		public static string Encrypt(string Pass)
		{
			return Encrypt(Pass, 16);
		}
		/// <summary>
		/// 将字符串加密
		/// </summary>
		/// <param name="Pass">要进行加密的字符串</param>
		/// <returns>加密后的字符串</returns>
		public static string Encrypt(string Pass, int Length)
		{
			// FormsAuthentication returns the MD5 digest as 32 hex characters. For Length 16 the
			// middle 16, starting at offset 8, are kept; any other Length keeps all 32. The result
			// is lower-cased either way.
			string HashPass = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Pass,"MD5");
			if (Length == 16)
				HashPass = HashPass.Substring(8, 16);
			return HashPass.ToLower();
		}
		public static string ReplaceKeyword(string Content, string Re1, string Re2)
		{
			// Null content yields "" instead of throwing.
			if (Content != null)
			return Content.Replace(Re1, Re2);
			return "";
		}

		/// <summary>
		/// UBB随帖类型
		/// </summary>
		/// <param name="CodeStr"></param>
		/// <returns></returns>
		public static string PostUBB(string CodeStr)
		{
			// true lets post bodies use the embedded media tags.
			return UBB(CodeStr, true);
		}
		/// <summary>
		/// UBB签名类型
		/// </summary>
		/// <param name="CodeStr"></param>
		/// <returns></returns>
		public static string SignUBB(string CodeStr)
		{
			// false leaves the media tags out, so signatures get only the common codes.
			return UBB(CodeStr, false);
		}
		/// <summary>
		/// 将字符串中的UBB代码转换为HTML代码输出
		/// </summary>
		/// <param name="CodeStr">要转换的字符串</param>
		/// <param name="PostType">是否允许发表带FLASH 音乐等  true可以  false不可以</param>
		/// <returns>转换后的字符串</returns>
		public static string UBB(string CodeStr, bool PostType)
		{
			// RegExp maps Global to RegexOptions.Multiline, so ^ and $ in the bare-URL patterns
			// below match at every line break. IgnoreCase makes every tag match in any case.
			RegExp regExp=new RegExp();
			regExp.Global=true;
			regExp.IgnoreCase=true;
			string _CodeStr = CodeStr;
			if ( _CodeStr == "" || IsNullorEmpty(_CodeStr) )
				return _CodeStr;
			// Keyword rewriting runs before any markup is generated, so the javascript: and value=
			// text that later steps emit is left intact. Each match is wrapped in <I>, with one
			// character written as a numeric reference: "javascript" becomes
			// "<I>&#106avascript</I>".
			regExp.Pattern="(javascript)";
			_CodeStr=regExp.Replace(_CodeStr,"<I>&#106avascript</I>");
			regExp.Pattern="(jscript:)";
			_CodeStr=regExp.Replace(_CodeStr,"<I>&#106script:</I>");
			regExp.Pattern="(js:)";
			_CodeStr=regExp.Replace(_CodeStr,"<I>&#106s:</I>");
			regExp.Pattern="(value)";
			_CodeStr=regExp.Replace(_CodeStr,"<I>&#118alue</I>");
			regExp.Pattern="(about:)";
			_CodeStr=regExp.Replace(_CodeStr,"<I>about&#58</I>");
			regExp.Pattern="(file:)";
			_CodeStr=regExp.Replace(_CodeStr,"<I>file&#58</I>");
			regExp.Pattern="(document.cookie)";
			_CodeStr=regExp.Replace(_CodeStr,"<I>documents&#46cookie</I>");
			regExp.Pattern="(vbscript:)";
			_CodeStr=regExp.Replace(_CodeStr,"<I>&#118bscript:</I>");
			regExp.Pattern="(vbs:)";
			_CodeStr=regExp.Replace(_CodeStr,"<I>&#118bs:</I>");
			// $2 keeps the event suffix, so "onclick" becomes "<I>&#111nclick</I>".
			regExp.Pattern="(on(mouse|exit|error|click|key))";
			_CodeStr=regExp.Replace(_CodeStr,"<I>&#111n$2</I>");
			// Tag bodies use .[^\[]*, which stops at the next "[", so a tag whose body holds
			// another bracket code is not matched by this kind of pattern.
			regExp.Pattern="\\[IMG\\](http|https|ftp):\\/\\/(.[^\\[]*)\\[\\/IMG\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<a onfocus=this.blur() href=\"$1://$2\" target=_blank><IMG SRC=\"$1://$2\" border=0 alt=按此在新窗口浏览图片 onload=\"javascript:if(this.width>screen.width-333)this.width=screen.width-333\"></a>");
			// $1 is the declared type, $2 the path up to its extension and $3 the extension, and
			// the link is rebuilt as $2$1. [UPLOAD=jpg]up/a.jpg[/UPLOAD] gives "up/a.jpg" with the
			// jpg.png icon. This runs before the general UPLOAD pattern, which would otherwise
			// take image uploads too.
			regExp.Pattern="\\[UPLOAD=(gif|jpg|jpeg|bmp|png)\\](.[^\\[]*)(gif|jpg|jpeg|bmp|png)\\[\\/UPLOAD\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<br><IMG SRC=\"" +Globals.SkinPath + "/Images/AttachmentIcons/$1.png\" border=0>此主题相关图片如下：<br><A HREF=\"$2$1\" TARGET=_blank><IMG SRC=\"$2$1\" border=0 alt=按此在新窗口浏览图片 onload=\"javascript:if(this.width>screen.width-333)this.width=screen.width-333\"></A>");
			// Any other upload type gets an icon named after its type, plus a plain link to the
			// file.
			regExp.Pattern="\\[UPLOAD=(.[^\\[]*)\\](.[^\\[]*)\\[\\/UPLOAD\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<br><IMG SRC=\"" +Globals.SkinPath + "/Images/AttachmentIcons/$1.png\" border=0> <a href=\"$2\">点击浏览该文件</a>");
			// Width and height are optional: [MP=320,240]clip[/MP] gives $1 320, $2 240 and $3
			// clip. Without numbers, the width and height attributes are left empty.
			if ( PostType )
			{
				regExp.Pattern="\\[DIR=*([0-9]*),*([0-9]*)\\](.[^\\[]*)\\[\\/DIR]";
				_CodeStr=regExp.Replace(_CodeStr,"<object classid=clsid:166B1BCA-3F9C-11CF-8075-444553540000 codebase=http://download.macromedia.com/pub/shockwave/cabs/director/sw.cab#version=7,0,2,0 width=$1 height=$2><param name=src value=\"$3\"><embed src=\"$3\" pluginspage=http://www.macromedia.com/shockwave/download/ width=$1 height=$2></embed></object>");
				regExp.Pattern="\\[QT=*([0-9]*),*([0-9]*)\\](.[^\\[]*)\\[\\/QT]";
				_CodeStr=regExp.Replace(_CodeStr,"<embed src=\"$3\" width=$1 height=$2 autoplay=true loop=false controller=true playeveryframe=false cache=false scale=TOFIT bgcolor=#000000 kioskmode=false targetcache=false pluginspage=http://www.apple.com/quicktime/>");
				regExp.Pattern="\\[MP=*([0-9]*),*([0-9]*)\\](.[^\\[]*)\\[\\/MP]";
				_CodeStr=regExp.Replace(_CodeStr,"<object align=middle classid=CLSID:22d6f312-b0f6-11d0-94ab-0080c74c7e95 class=OBJECT id=MediaPlayer width=$1 height=$2 ><param name=ShowStatusBar value=-1><param name=Filename value=\"$3\"><embed type=application/x-oleobject codebase=http://activex.microsoft.com/activex/controls/mplayer/en/nsmp2inf.cab#Version=5,1,52,701 flename=mp src=\"$3\"  width=$1 height=$2></embed></object>");
				regExp.Pattern="\\[RM=*([0-9]*),*([0-9]*)\\](.[^\\[]*)\\[\\/RM]";
				_CodeStr=regExp.Replace(_CodeStr,"<OBJECT classid=clsid:CFCDAA03-8BE4-11cf-B84B-0020AFBBCCFA class=OBJECT id=RAOCX width=$1 height=$2><PARAM NAME=SRC VALUE=\"$3\"><PARAM NAME=CONSOLE VALUE=Clip1><PARAM NAME=CONTROLS VALUE=imagewindow><PARAM NAME=AUTOSTART VALUE=0></OBJECT><br><OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA height=32 id=video2 width=$1><PARAM NAME=SRC VALUE=\"$3\"><PARAM NAME=AUTOSTART VALUE=0><PARAM NAME=CONTROLS VALUE=controlpanel><PARAM NAME=CONSOLE VALUE=Clip1></OBJECT>");
				regExp.Pattern="(\\[FLASH\\])(.[^\\[]*)(\\[\\/FLASH\\])";
				_CodeStr=regExp.Replace(_CodeStr,"<a href=\"$2\" TARGET=_blank><IMG SRC=\""+ Globals.SkinPath + "//Images/AttachmentIcons/swf.png\" border=0 alt=点击开新窗口欣赏该FLASH动画! height=16 width=16>[全屏欣赏]</a><br><OBJECT codeBase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=4,0,2,0 classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 width=500 height=400><PARAM NAME=movie VALUE=\"$2\"><PARAM NAME=quality VALUE=high><embed src=\"$2\" quality=high pluginspage='http://www.macromedia.com/shockwave/download/index.cgi?P1_Prod_Version=ShockwaveFlash' type='application/x-shockwave-flash' width=500 height=400>$2</embed></OBJECT>");
			}
			regExp.Pattern="(\\[URL\\])(.[^\\[]*)(\\[\\/URL\\])";
			_CodeStr=regExp.Replace(_CodeStr,"<A HREF=\"$2\" TARGET=_blank>$2</A>");
			regExp.Pattern="(\\[URL=(.[^\\[]*)\\])(.[^\\[]*)(\\[\\/URL\\])";
			_CodeStr=regExp.Replace(_CodeStr,"<A HREF=\"$2\" TARGET=_blank>$3</A>");
			regExp.Pattern="(\\[EMAIL\\])(\\S+\\@.[^\\[]*)(\\[\\/EMAIL\\])";
			_CodeStr=regExp.Replace(_CodeStr,"<A HREF=\"mailto:$2\">$2</A>");
			regExp.Pattern="(\\[EMAIL=(\\S+\\@.[^\\[]*)\\])(.[^\\[]*)(\\[\\/EMAIL\\])";
			_CodeStr=regExp.Replace(_CodeStr,"<A HREF=\"mailto:$2\" TARGET=_blank>$3</A>");
			// Bare URLs are linked in three passes: at the start of a line, at the end of a line,
			// then mid-line where the preceding character is not >, = or ". That last rule keeps
			// URLs already written into a generated href or link text from being wrapped again.
			regExp.Pattern="^((http|https|ftp|rtsp|mms):(\\/\\/|\\\\\\\\)[A-Za-z0-9\\./=\\?%\\-&_~`@[\\]\\':+!]+)";
			_CodeStr=regExp.Replace(_CodeStr,"<a target=_blank href=$1>$1</a>");
			regExp.Pattern="((http|https|ftp|rtsp|mms):(\\/\\/|\\\\\\\\)[A-Za-z0-9\\./=\\?%\\-&_~`@[\\]\\':+!]+)$";
			_CodeStr=regExp.Replace(_CodeStr,"<a target=_blank href=$1>$1</a>");
			regExp.Pattern="([^>=\"])((http|https|ftp|rtsp|mms):(\\/\\/|\\\\\\\\)[A-Za-z0-9\\./=\\?%\\-&_~`@[\\]\\':+!]+)";
			_CodeStr=regExp.Replace(_CodeStr,"$1<a target=_blank href=$2>$2</a>");
			regExp.Pattern="([^(http://|http:\\\\)])((www|cn)[.](\\w)+[.]{1,}(net|com|cn|org|cc)(((\\/[\\~]*|\\\\[\\~]*)(\\w)+)|[.](\\w)+)*(((([?](\\w)+){1}[=]*))*((\\w)+){1}([\\&](\\w)+[\\=](\\w)+)*)*)";
			_CodeStr=regExp.Replace(_CodeStr,"<a target=_blank href=http://$2>$2</a>");
			
			// HTML and code blocks are both shown in the same framed table, with their bodies
			// unchanged.
			regExp.Pattern="\\[HTML\\](.[^\\[]*)\\[\\/HTML\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<fieldset><legend>程序代码</legend><table width=100% cellpadding=5 cellspacing=1 border=0><TR><TD BGCOLOR=#FCFCFC STYLE=\"COLOR:#666666\">$1</TD></TR></table></fieldset>");			
			regExp.Pattern="\\[code\\](.[^\\[]*)\\[\\/code\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<fieldset><legend>程序代码</legend><table width=100% cellpadding=5 cellspacing=1 border=0><TR><TD BGCOLOR=#FCFCFC STYLE=\"COLOR:#666666\">$1</TD></TR></table></fieldset>");			
			// A first color pass; nested codes are picked up by the second pass further down.
			regExp.Pattern="\\[color=(.[^\\[]*)\\](.[^\\[]*)\\[\\/color\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<font color=\"$1\">$2</font>");
			regExp.Pattern="\\[face=(.[^\\[]*)\\](.[^\\[]*)\\[\\/face\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<font face=\"$1\">$2</font>");
			// The alignment, QUOTE, fly and move tags use a greedy .*, so their bodies may contain
			// other codes. Because . does not cross line breaks, a match runs from the first
			// opening tag to the last closing tag on one line.
			regExp.Pattern="\\[(center)\\](.*)\\[\\/center\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<div align=$1>$2</div>");
			regExp.Pattern="\\[(left)\\](.*)\\[\\/left\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<div align=$1>$2</div>");
			regExp.Pattern="\\[(right)\\](.*)\\[\\/right\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<div align=$1>$2</div>");
			regExp.Pattern="\\[align=(center|left|right)\\](.*)\\[\\/align\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<div align=$1>$2</div>");
			regExp.Pattern="\\[QUOTE\\](.*)\\[\\/QUOTE\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<div class=\"quote\">$1</div><br>");
			regExp.Pattern="\\[fly\\](.*)\\[\\/fly\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<marquee width=90% behavior=alternate scrollamount=3>$1</marquee>");
			regExp.Pattern="\\[move\\](.*)\\[\\/move\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<MARQUEE scrollamount=3>$1</marquee>");

			// [SHADOW=200,#ff0000,3]text[/SHADOW] becomes a table 200 wide whose cell has a shadow
			// filter with color #ff0000 and strength 3. GLOW below works the same way.
			regExp.Pattern="\\[SHADOW=*([0-9]*),*(#*[a-z0-9]*),*([0-9]*)\\](.[^\\[]*)\\[\\/SHADOW]";
			_CodeStr=regExp.Replace(_CodeStr,"<table width=$1 ><tr><td style=\"filter:shadow(color=$2, strength=$3)\">$4</td></tr></table>");
			
			regExp.Pattern="\\[GLOW=*([0-9]*),*(#*[a-z0-9]*),*([0-9]*)\\](.[^\\[]*)\\[\\/GLOW]";
			_CodeStr=regExp.Replace(_CodeStr,"<table width=$1 ><tr><td style=\"filter:glow(color=$2, strength=$3)\">$4</td></tr></table>");

			// [em12] becomes the image PostImg/emot/em12.gif, with a space on each side.
			regExp.Pattern="(\\[em(.[^\\]]*)\\])";
			_CodeStr=regExp.Replace(_CodeStr," <img src=\"PostImg/emot/em$2.gif\" border=0 align=middle> ");
			regExp.Pattern="\\[i\\](.[^\\[]*)\\[\\/i\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<i>$1</i>");
			regExp.Pattern="\\[u\\](.[^\\[]*)(\\[\\/u\\])";
			_CodeStr=regExp.Replace(_CodeStr,"<u>$1</u>");
			regExp.Pattern="\\[b\\](.[^\\[]*)(\\[\\/b\\])";
			_CodeStr=regExp.Replace(_CodeStr,"<b>$1</b>");
			// Only sizes 1 to 9 match. The font=... form that follows also writes a size
			// attribute.
			regExp.Pattern="\\[size=([1-9])\\](.[^\\[]*)\\[\\/size\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<font size=$1>$2</font>");
			regExp.Pattern="\\[font=([^\\[]+)\\](.[^\\[]*)\\[\\/font\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<font size=\"$1\">$2</font>");
			// This second color pass catches bodies that held inner codes.
			// "[color=red][b]x[/b][/color]" fails the first pass because of the "[", but once [b]
			// has become <b> it matches here.
			regExp.Pattern="\\[color=(.[^\\[]*)\\](.[^\\[]*)\\[\\/color\\]";
			_CodeStr=regExp.Replace(_CodeStr,"<font color=\"$1\">$2</font>");
			
			// Removes empty "<I></I>" pairs from the result.
			return _CodeStr.Replace("<I></I>","");

		}
	}
}
