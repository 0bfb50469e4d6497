<%@ Control Language="C#" %>
<p>您已退出论坛。<a href="Index.aspx">返回首页</a></p>
