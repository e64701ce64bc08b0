# Stand-in for the download server http://downloads.example/bibl/: serves the files under stubs/ by the URL's path.
import functools, http.server, os, sys, urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        # Through a proxy the request names the whole URL: http://downloads.example/bibl/...
        return super().translate_path(urllib.parse.urlsplit(path).path)


handler = functools.partial(Handler, directory=os.path.dirname(os.path.abspath(__file__)))
port = int(sys.argv[1]) if len(sys.argv) > 1 else 8000
http.server.ThreadingHTTPServer(('127.0.0.1', port), handler).serve_forever()
