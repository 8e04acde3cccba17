# Stand-in for the remote web sites the program reaches over HTTP (TheTVDB, ShareTV, the
# cynelia.com registration web service, www.tvwallpaper.example): an HTTP proxy on 127.0.0.1
# that serves stubs/www/<host>/<path> and computes the pages that are made on request.
# Usage: python3 stubs/server.py PORT
import datetime
import glob
import os
import posixpath
import sys
import urllib.parse
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'www')

TYPES = {'.xml': 'text/xml', '.php': 'text/xml', '.txt': 'text/plain', '.jpg': 'image/jpeg',
         '.jpeg': 'image/jpeg', '.png': 'image/png', '.gif': 'image/gif', '.html': 'text/html'}

SHOWS = [('harbor-lights', 'Harbor Lights'), ('copper-ridge', 'Copper Ridge'),
         ('midnight-kitchen', 'Midnight Kitchen'), ('star-cadets', 'Star Cadets')]

SOAP = ('<?xml version="1.0" encoding="utf-8"?>\n'
        '<soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/" '
        'xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" '
        'xmlns:xsd="http://www.w3.org/2001/XMLSchema">'
        '<soap:Body><{0}Response xmlns="http://tempuri.org/"><{0}Result>{1}</{0}Result>'
        '</{0}Response></soap:Body></soap:Envelope>')


def get_series(name):
    """TheTVDB's GetSeries.php: every series whose name contains the one asked for."""
    out = ['<?xml version="1.0" encoding="UTF-8" ?>', '<Data>']
    for path in sorted(glob.glob(os.path.join(ROOT, 'www.thetvdb.com', 'api', '*', 'series', '*', 'en.xml'))):
        series = ET.parse(path).getroot().find('Series')
        title = series.findtext('SeriesName', '')
        if name.lower() in title.lower():
            out.append('<Series><seriesid>%s</seriesid><SeriesName>%s</SeriesName></Series>'
                       % (escape(series.findtext('id', '')), escape(title)))
    out.append('</Data>')
    return '\n'.join(out)


def day_shows(day, offset):
    """Shows (slug, name, time) on a day: today's are fixed, the other days vary with the date."""
    if offset == 0:
        picks = [(SHOWS[0], '7:00 PM'), (SHOWS[1], '8:00 PM'), (SHOWS[2], '9:00 PM'), (SHOWS[0], '11:30 PM')]
    else:
        n = day.toordinal()
        picks = [(SHOWS[n % 4], '8:00 PM')]
        if n % 3:
            picks.append((SHOWS[(n + 1) % 4], '10:00 PM'))
    return picks


def listings():
    """ShareTV's listings page: today and the six days after it, made at request time."""
    today = datetime.date.today()
    out = ['<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN">',
           '<html><head><title>TV Listings - ShareTV</title>',
           '<meta http-equiv=Content-Type content="text/html; charset=utf-8">',
           '<script type="text/javascript">var nav = "<a href=\'/\'>"; if (a < b) { nav = ""; }</script>',
           '</head><body class=listings>',
           '<!-- header -->',
           '<div id=nav><a href="http://sharetv.org/">Home</a> | <a href=/news>News</a> | '
           '<a href="http://sharetv.org/listings">Listings</a><br></div>',
           '<div id=main>']
    for offset in range(7):
        day = today + datetime.timedelta(days=offset)
        out.append('<h2>%s, %s %d, %d</h2>' % (day.strftime('%A'), day.strftime('%B'), day.day, day.year))
        out.append('<table class=day width=100%>')
        for (slug, name), time in day_shows(day, offset):
            out.append('<tr><td class=time>%s<td><a href="http://sharetv.org/shows/%s">%s</a>'
                       ' <a href=/watch class=small>watch</a></tr>' % (time, slug, name))
        out.append('</table><p>&nbsp;')
    out.append('</div><div id=footer><a href="http://sharetv.org/about">About</a> &copy; ShareTV<br></div>')
    out.append('</body></html>')
    return '\n'.join(out)


class Handler(BaseHTTPRequestHandler):
    def target(self):
        url = urllib.parse.urlsplit(self.path)
        host = (url.hostname or self.headers.get('Host', '').split(':')[0]).lower()
        return host, url.path or '/', urllib.parse.parse_qs(url.query)

    def answer(self, code, body, ctype):
        if isinstance(body, str):
            body = body.encode('utf-8')
            ctype += '; charset=utf-8'
        self.send_response(code)
        self.send_header('Content-Type', ctype)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        host, path, query = self.target()
        if host == 'www.thetvdb.com' and path == '/api/GetSeries.php':
            return self.answer(200, get_series(query.get('seriesname', [''])[0]), 'text/xml')
        if host == 'sharetv.org' and path.rstrip('/') == '/listings':
            return self.answer(200, listings(), 'text/html')
        file = os.path.join(ROOT, host, posixpath.normpath(urllib.parse.unquote(path)).lstrip('/'))
        if not file.startswith(os.path.join(ROOT, host) + os.sep) or not os.path.isfile(file):
            return self.answer(404, 'Not Found', 'text/plain')
        with open(file, 'rb') as f:
            body = f.read()
        self.answer(200, body, TYPES.get(os.path.splitext(file)[1].lower(), 'text/html'))

    def do_POST(self):
        host, path, query = self.target()
        body = self.rfile.read(int(self.headers.get('Content-Length', 0)))
        action = self.headers.get('SOAPAction', '').strip('"')
        if host == 'cynelia.com' and path == '/services/TVWUserActivity.asmx':
            if action == 'http://tempuri.org/IsRegistered':
                return self.answer(200, SOAP.format('IsRegistered', 'false'), 'text/xml')
            if action == 'http://tempuri.org/TVWUserActivity':
                call = ET.fromstring(body).find('.//{http://tempuri.org/}TVWUserActivity')
                self.log_message('TVWUserActivity from machine %s', call[0].text if len(call) else '')
                return self.answer(200, SOAP.format('TVWUserActivity', 'true'), 'text/xml')
        self.answer(404, 'Not Found', 'text/plain')


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
