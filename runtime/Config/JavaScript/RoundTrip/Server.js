// Round trip of HTML through TinyMCE for the Word comment import (TinyMceRoundtripRunner, run by
// NodeServices: each export takes a Node-style callback first, then the string arguments).
// init loads the editor from the self-hosted web instance into a jsdom window; roundtrip puts HTML
// into the editor and returns what the editor gives back, normalized the way the web editor does.
const { JSDOM, VirtualConsole } = require('jsdom');

let editor = null;

module.exports = {
  // Calls back with "" once the editor is ready, or with the error text.
  init: function (callback, hostUrl) {
    const tinymceUrl = hostUrl + '/tinymce/tinymce.min.js';
    // Errors thrown by the editor's scripts are kept for the error text.
    let scriptError = '';
    const virtualConsole = new VirtualConsole();
    virtualConsole.on('jsdomError', function (err) {
      scriptError = ': ' + err.message;
    });
    const dom = new JSDOM('<!DOCTYPE html><html><head></head><body><div id="roundtrip"></div></body></html>', {
      url: hostUrl + '/',
      runScripts: 'dangerously',
      resources: 'usable',
      pretendToBeVisual: true,
      virtualConsole: virtualConsole,
      // jsdom has no media queries; TinyMCE asks for them when it starts.
      beforeParse: function (window) {
        window.matchMedia = function (query) {
          return { media: query, matches: false, addListener: function () {}, removeListener: function () {} };
        };
      }
    });
    const window = dom.window;
    const script = window.document.createElement('script');
    script.src = tinymceUrl;
    script.onerror = function () {
      callback(null, 'TinyMCE could not be loaded from ' + tinymceUrl);
    };
    script.onload = function () {
      // The self host answers a missing file with an empty 204, so the script "loads" but
      // defines nothing.
      if (!window.tinymce) {
        callback(null, 'TinyMCE was not found at ' + tinymceUrl + scriptError);
        return;
      }
      window.tinymce.init({
        target: window.document.getElementById('roundtrip'),
        inline: true,
        // No toolbar, skin or content CSS: only the editor's schema and serializer are needed.
        theme: false,
        skin: false,
        content_css: false,
        // Word comment range markers stay in the text as inline elements.
        custom_elements: '~commentstart,~commentend',
        // Without its model the editor never starts, so that failure ends init.
        setup: function (ed) {
          ed.on('ModelLoadError', function (e) {
            callback(null, e.message);
          });
        }
      }).then(function (editors) {
        if (editors.length === 0) {
          callback(null, 'TinyMCE did not start an editor');
          return;
        }
        editor = editors[0];
        callback(null, '');
      }, function (err) {
        callback(null, String(err));
      });
    };
    window.document.head.appendChild(script);
  },

  // Calls back with the HTML after one pass through the editor.
  roundtrip: function (callback, html) {
    try {
      editor.setContent(html);
      callback(null, editor.getContent());
    } catch (err) {
      callback(err);
    }
  }
};
