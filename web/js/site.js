// Posts JsonRequest={"method":..,"params":[..]} to a JSON API and shows its answer in #answer, unless
// quiet (a list's reload, which would hide the answer of the save before it).
function jsonCall(url, method, params, quiet) {
  var body = 'JsonRequest=' + encodeURIComponent(JSON.stringify({ method: method, params: params }));
  return fetch(url, { method: 'POST', credentials: 'same-origin', body: body,
                      headers: { 'Content-Type': 'application/x-www-form-urlencoded' } })
    .then(function (r) { return r.json(); })
    .then(function (answer) {
      var shown = document.getElementById('answer');
      if (shown && !quiet) shown.textContent = answer.error ? answer.error.message : 'OK';
      return answer;
    });
}
// The named fields of a form as an object.
function formObject(form) {
  var o = {};
  for (var i = 0; i < form.elements.length; i++) { if (form.elements[i].name) o[form.elements[i].name] = form.elements[i].value; }
  return o;
}
// A shop's own fields, without its read-only grade summary (How), as the shop API takes them back.
function ownFields(shop) {
  var own = {};
  for (var name in shop) { if (name != 'How') own[name] = shop[name]; }
  return own;
}
