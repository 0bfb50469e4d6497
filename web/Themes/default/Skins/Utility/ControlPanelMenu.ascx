<%@ Control Language="C#" %>
<% string root = DorraRo.Components.Globals.Path + "/User/"; %>
<p><a href="<%= root %>ControlPanel.aspx">控制面板</a> | <a href="<%= root %>PersonalDetails.aspx">个人资料</a> | <a href="<%= root %>ContactDetails.aspx">联系方式</a>
 | <a href="<%= root %>EditPhoto.aspx">头像</a> | <a href="<%= root %>ChangePassword.aspx">密码</a> | <a href="<%= root %>PrivateMessage.aspx?Box=InBox">收件箱</a>
 | <a href="<%= root %>PrivateMessage.aspx?Box=DelBox">回收站</a> | <a href="<%= root %>MessageSend.aspx">发短信</a> | <a href="<%= root %>FavoriteList.aspx">收藏夹</a>
 | <a href="<%= root %>MyFiles.aspx">我的文件</a> | <a href="<%= root %>UserList.aspx">会员列表</a></p>
