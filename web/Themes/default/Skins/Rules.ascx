<%@ Control Language="C#" %>
<h3>论坛规则</h3>
<p>请遵守国家法律法规，文明发言，不发布广告及违法内容。</p>
<DorraRo:NewButton id="AgreeButton" runat="server" Text="同意" CausesValidation="false" />
