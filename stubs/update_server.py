#!/usr/bin/env python3
"""Stand-in for the WelraRix update web site, an IIS server with directory browsing on.

Usage: python3 stubs/update_server.py FOLDER PORT

Serves FOLDER on 127.0.0.1:PORT. A GET of a folder URL answers 200 with an IIS-style listing
of the files there, one line each ending in <br>: date, time, AM/PM, the size in bytes and
<A HREF="/NAME">NAME</A>. A GET of a file answers its bytes; names are found without regard
to case, as IIS does. Anything else answers 404.
"""
import datetime
import html
import os
import sys
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer


def find_path(root, url_path):
    """The file or folder under root that url_path names, matching each part without regard to case."""
    path = root
    for part in [p for p in urllib.parse.unquote(url_path).split("/") if p]:
        if part in (".", "..") or not os.path.isdir(path):
            return None
        matches = [name for name in os.listdir(path) if name.lower() == part.lower()]
        if not matches:
            return None
        path = os.path.join(path, part if part in matches else matches[0])
    return path


def listing_line(url_path, folder, name):
    stat = os.stat(os.path.join(folder, name))
    when = datetime.datetime.fromtimestamp(stat.st_mtime)
    hour = when.hour % 12 or 12
    stamp = "%d/%d/%d %2d:%02d %s" % (when.month, when.day, when.year, hour, when.minute,
                                      "AM" if when.hour < 12 else "PM")
    href = urllib.parse.quote(url_path.rstrip("/") + "/" + name)
    return '%s %12d <A HREF="%s">%s</A><br>' % (stamp, stat.st_size, href, html.escape(name))


class UpdateSiteHandler(BaseHTTPRequestHandler):
    root = "."

    def do_GET(self):
        url_path = urllib.parse.urlsplit(self.path).path
        path = find_path(self.root, url_path)
        if path is None:
            self.answer(404, b"Not found", "text/plain")
        elif os.path.isdir(path):
            names = sorted(n for n in os.listdir(path) if os.path.isfile(os.path.join(path, n)))
            title = html.escape("127.0.0.1 - " + url_path)
            lines = "".join(listing_line(url_path, path, n) for n in names)
            page = ('<html><head><title>%s</title></head><body><H1>%s</H1><hr>\r\n\r\n'
                    '<pre><A HREF="/">[To Parent Directory]</A><br><br>%s</pre><hr></body></html>'
                    % (title, title, lines))
            self.answer(200, page.encode("utf-8"), "text/html; charset=utf-8")
        else:
            with open(path, "rb") as f:
                self.answer(200, f.read(), "application/octet-stream")

    def answer(self, status, body, content_type):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


def main():
    if len(sys.argv) != 3:
        sys.exit("usage: update_server.py FOLDER PORT")
    UpdateSiteHandler.root = os.path.abspath(sys.argv[1])
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[2])), UpdateSiteHandler)
    server.serve_forever()


if __name__ == "__main__":
    main()
