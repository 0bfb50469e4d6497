// The post menu of DivLayerMenu (BBSDisp): opens the menu's table, whose items come HTML-encoded,
// under the menu link; a click opens or closes it.
function if_openMenu(linkId, layerId, menu, width) {
  var shown = document.getElementById(layerId + '_Menu');
  if (shown) {
    shown.style.display = shown.style.display == 'none' ? '' : 'none';
    return;
  }
  var decoder = document.createElement('textarea');
  decoder.innerHTML = menu;
  shown = document.createElement('div');
  shown.id = layerId + '_Menu';
  shown.style.position = 'absolute';
  shown.innerHTML = decoder.value;
  document.getElementById(layerId).appendChild(shown);
}
function if_openMenuMouseOver(linkId, layerId, menu, width) {
  if (!document.getElementById(layerId + '_Menu')) if_openMenu(linkId, layerId, menu, width);
}
