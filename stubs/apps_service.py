#!/usr/bin/env python3
"""Replacement for the publisher's web service (apps.example, apps-service.example), which can't
be had here: a loopback HTTP/1.1 server for the connectivity probe and the push registration.

Usage: python3 stubs/apps_service.py PORT   (then point the game at it with http_proxy)
"""
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

SOAP = "{http://schemas.xmlsoap.org/soap/envelope/}"
TEMPURI = "{http://tempuri.org/}"
registrations = []


def registration(body):
    """The SetTokenUserData fields of a SOAP envelope, or None if the body is not one."""
    try:
        root = ET.fromstring(body)
    except ET.ParseError:
        return None
    call = root.find(SOAP + "Body/" + TEMPURI + "SetTokenUserData")
    if root.tag != SOAP + "Envelope" or call is None:
        return None
    fields = {name: call.findtext(TEMPURI + name) for name in ("Platform", "ProductCode", "tokenCode", "DeviceId")}
    return None if None in fields.values() else fields


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def answer(self, status, text, content_type="text/html"):
        data = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        if urlsplit(self.path).path == "/games/internetconnection/index.html":
            self.answer(200, "Internet Available")
        else:
            self.answer(404, "Not Found")

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if urlsplit(self.path).path != "/inappservice.svc":
            self.answer(404, "Not Found")
            return
        fields = registration(body)
        if fields is None:
            self.answer(400, "Bad Request")
            return
        registrations.append(fields)
        print("registered %(Platform)s %(ProductCode)s %(tokenCode)s %(DeviceId)s" % fields, flush=True)
        self.answer(200, '<?xml version="1.0" encoding="utf-8"?><s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/">'
                    '<s:Body><SetTokenUserDataResponse xmlns="http://tempuri.org/"><SetTokenUserDataResult>true'
                    '</SetTokenUserDataResult></SetTokenUserDataResponse></s:Body></s:Envelope>', "text/xml; charset=utf-8")

    def log_message(self, format, *args):
        sys.stderr.write("apps_service: " + format % args + "\n")


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    print("apps_service listening on 127.0.0.1:%d" % server.server_port, flush=True)
    server.serve_forever()
