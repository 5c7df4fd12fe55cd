#!/usr/bin/env python3
# Stand-in for the maker's complaint service (saveUserComplaints), which ComplaintHelper.ComplaintAsync
# posts its multipart form to and which can't be had here. Each POST's form is read; a complaint
# whose reasons field is present and not empty is stored in a folder of its own under the given
# folder (fields.json with the text fields, plus each attached file under its file name) and is
# answered {"code": "200"}; any other form is stored nowhere and answered {"code": "400"}.
# Usage: python3 complaint_server.py [port] [folder]   (defaults 8090 and ./complaints; port 0
# takes a free port). It prints the address it listens on; point COMPLAINTS_URL at it.
import email.parser
import email.policy
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class ComplaintHandler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers["Content-Length"]))
        head = b"Content-Type: " + self.headers["Content-Type"].encode() + b"\r\n\r\n"
        form = email.parser.BytesParser(policy=email.policy.HTTP).parsebytes(head + body)
        fields, files = {}, []
        for part in form.iter_parts():
            name = part.get_param("name", header="content-disposition")
            if part.get_filename() is None:
                fields[name] = part.get_payload(decode=True).decode("utf-8")
            else:
                files.append((os.path.basename(part.get_filename()), part.get_payload(decode=True)))
        if fields.get("reasons"):
            folder = os.path.join(self.server.folder, "%04d" % (len(os.listdir(self.server.folder)) + 1))
            os.makedirs(folder)
            with open(os.path.join(folder, "fields.json"), "w", encoding="utf-8") as f:
                json.dump(fields, f, ensure_ascii=False, indent=2)
            for file_name, data in files:
                with open(os.path.join(folder, file_name), "wb") as f:
                    f.write(data)
            reply = {"code": "200", "msg": "saved as " + os.path.basename(folder)}
        else:
            reply = {"code": "400", "msg": "reasons is missing or empty"}
        data = json.dumps(reply).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    server = HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8090), ComplaintHandler)
    server.folder = sys.argv[2] if len(sys.argv) > 2 else "complaints"
    os.makedirs(server.folder, exist_ok=True)
    print("http://127.0.0.1:%d/" % server.server_port, flush=True)
    server.serve_forever()
