#!/usr/bin/python3
# Stand-in for the call manager's HTTP command interface, written from the
# callers in this project (CSocketMgr, ProjectTransferForm, VoiceTransferFrm).
# The editor sends "GET <command>/CR HTTP/1.1" (Constant.CMD_TRAIL / CMD_CR),
# with "Authorization: Basic ..." when UseHttpAuth is on, and wants
# "HTTP/1.1 200 OK" (Constant.HTTP_OK) followed by the answer lines.
# Commands answered:
#   /exec/show/call-manager/language/http       -> "language<SP>en" (or ko)
#   /configure/call-manager/interpreter/reload/<dir>
#       -> 200 when ROOT/hd/scenario/<dir>/document/index.vxml exists, 404 if not
# Debian python3 standard library only.
import argparse
import base64
import os
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

LANGUAGE_CMD = "/exec/show/call-manager/language/http"
RELOAD_CMD = "/configure/call-manager/interpreter/reload/"


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    server_version = "call-manager-stub"

    def answer(self, code, text):
        body = (text + "\r\n").encode("utf-8")
        self.send_response(code)
        if code == 401:
            self.send_header("WWW-Authenticate", 'Basic realm="call-manager"')
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.send_header("Connection", "close")
        self.end_headers()
        self.wfile.write(body)
        self.close_connection = True

    def authorized(self):
        opts = self.server.opts
        if not opts.auth:
            return True
        want = base64.b64encode(
            (opts.http_id + ":" + opts.http_pass).encode("utf-8")).decode("ascii")
        return self.headers.get("Authorization", "").strip() == "Basic " + want

    def do_GET(self):
        if not self.authorized():
            self.answer(401, "Authorization Required")
            return
        # the request line is read as latin-1; the editor sends UTF-8
        path = self.path.encode("latin-1").decode("utf-8", "replace")
        if path.endswith("/CR"):
            path = path[:-3]
        if path == LANGUAGE_CMD:
            self.answer(200, "language<SP>" + self.server.opts.language)
        elif path.startswith(RELOAD_CMD):
            self.reload(path[len(RELOAD_CMD):])
        else:
            self.answer(404, "unknown command " + path)

    def reload(self, name):
        scenario = os.path.join(self.server.opts.root, "hd", "scenario")
        target = os.path.normpath(os.path.join(scenario, name))
        index = os.path.join(target, "document", "index.vxml")
        if (name and os.path.dirname(target) == os.path.normpath(scenario)
                and os.path.isfile(index)):
            self.answer(200, "reload<SP>" + name + "<SP>OK")
        else:
            self.answer(404, "scenario " + name + " not found")


def main():
    p = argparse.ArgumentParser()
    p.add_argument("--port", type=int, required=True)
    p.add_argument("--root", required=True, help="FTP root folder (holds hd/scenario)")
    p.add_argument("--language", default="en", choices=["en", "ko"])
    p.add_argument("--auth", action="store_true", help="require Basic auth")
    p.add_argument("--http-id", default="")
    p.add_argument("--http-pass", default="")
    opts = p.parse_args()
    server = HTTPServer(("127.0.0.1", opts.port), Handler)
    server.opts = opts
    sys.stderr.write("call manager HTTP stub on 127.0.0.1:%d\n" % opts.port)
    server.serve_forever()


if __name__ == "__main__":
    main()
