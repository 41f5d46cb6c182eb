#!/usr/bin/env python3
"""Stand-in for the three search engines the search run queries, and for the web sites they list.

Usage: python3 server.py PORT   (listens on 127.0.0.1:PORT; the program's SearchHost setting points here)

/bing/search?q=..&count=N, /yahoo/search?p=..&n=N and /google/search?q=..&num=N answer a results page,
each in its engine's layout, listing the site pages below that hold the query's words (most words first)
with a snippet of the sentences that hold them. /sites/NAME serves a site page. /yahoo/r/RU=../RK=0
redirects to its target like the engine's own result links.
"""
import html, re, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, quote, unquote, urlparse

SITES = {
    'smith-and-sons': ('Smith and Sons, Leeds', 'Family plumbing firm at 1456 Kirkstall Road, Leeds.',
        'Smith and Sons is a plumber in Leeds for boilers, leaks and bathrooms, at 1456 Kirkstall Road. '
        'Our plumber answers every call within the hour. Write to info@smithandsons-leeds.com or call at 1456 Kirkstall Road.'),
    'northern-pipes': ('Northern Pipes', 'Emergency plumbing across Manchester, tel. 0161 496 5461.',
        'Northern Pipes sends an emergency plumber anywhere in Manchester, day and night: 0161 496 5461. '
        'Book a plumber on 0161 496 5461 or at bookings@northernpipes.net.'),
    'hill-roofing': ('Hill Roofing', 'Roof repairs in Leeds.',
        'Hill Roofing is a roofer in Leeds, unit 6145 of the Kirkstall trading estate. Slates, gutters and flat '
        'roofs. Use the form on this page to reach us.'),
    'oak-bakery': ('Oak Bakery, York', 'Bread and cakes baked every morning in York.',
        'The Oak Bakery in York bakes sourdough and cakes. Ask the baker on site from 5 am: hello@oakbakery.com'),
    'trades-directory': ('Trades directory of Yorkshire', 'Find a plumber, a roofer or a baker near you.',
        'Listed this month: a plumber at 1456 Kirkstall Road, a roofer in unit 6145 and a baker in York, '
        '0161 496 5461 for Manchester. Add your firm: listings@tradesdirectory.com'),
    'city-roof-repairs': ('City Roof Repairs', 'Roofer for Manchester homes and shops.',
        'City Roof Repairs is a roofer in Manchester with twenty years on the job. '
        'Careers: jobs@cityroofrepairs.com. Quotes under ref 5461 from quotes@cityroofrepairs.com.'),
}

def words(text):
    return re.findall(r'[a-z0-9]+', text.lower())

def search(query, count):
    """Pages holding the most distinct query words first, then the most occurrences."""
    asked = set(words(query))
    found = []
    for name, (title, desc, body) in SITES.items():
        page = words(title + ' ' + desc + ' ' + body)
        hits = asked.intersection(page)
        if hits:
            snippet = ' '.join(s for s in re.split(r'(?<=\.) (?=[A-Z])', body) if asked.intersection(words(s)))
            found.append((-len(hits), -sum(page.count(w) for w in hits), name, title, snippet))
    return sorted(found)[:count]

def results(engine, base, query, count):
    q = html.escape(query)
    head = '<html><head><title>%s - %s</title></head><body>' % (q, engine)
    rows = []
    for _, _, name, title, snippet in search(query, count):
        url = '%s/sites/%s' % (base, name)
        t, s = html.escape(title), html.escape(snippet)
        if engine == 'bing':
            rows.append('<li class="b_algo"><h2><a href="%s">%s</a></h2><div class="b_caption"><p>%s</p></div></li>' % (url, t, s))
        elif engine == 'yahoo':
            rows.append('<li><h3 class="title"><a href="%s/yahoo/r/RU=%s/RK=0">%s</a></h3><p class="compText">%s</p></li>'
                        % (base, quote(url, safe=''), t, s))
        else:
            rows.append('<div class="g"><a href="/url?q=%s&amp;sa=U"><h3>%s</h3></a><span class="st">%s</span></div>'
                        % (quote(url, safe=''), t, s))
    box = '<form action="/%s/search"><input name="%s" value="%s"></form>' % (engine, 'p' if engine == 'yahoo' else 'q', q)
    return head + box + '<ol id="results">' + ''.join(rows) + '</ol></body></html>'

class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        args = {k: v[0] for k, v in parse_qs(url.query).items()}
        base = 'http://' + (self.headers.get('Host') or '127.0.0.1:%d' % self.server.server_port)
        parts = url.path.strip('/').split('/')
        if len(parts) == 2 and parts[1] == 'search' and parts[0] in ('bing', 'yahoo', 'google'):
            query = args.get('p' if parts[0] == 'yahoo' else 'q', '')
            count = int(args.get({'bing': 'count', 'yahoo': 'n', 'google': 'num'}[parts[0]], '10'))
            return self.send(200, results(parts[0], base, query, count))
        if parts[:2] == ['yahoo', 'r'] and url.path.find('/RU=') > 0:
            target = unquote(url.path.split('/RU=', 1)[1].split('/RK=', 1)[0])
            self.send_response(302)
            self.send_header('Location', target)
            self.send_header('Content-Length', '0')
            return self.end_headers()
        if len(parts) == 2 and parts[0] == 'sites' and parts[1] in SITES:
            title, desc, body = (html.escape(x) for x in SITES[parts[1]])
            return self.send(200, '<html><head><title>%s</title><meta name="description" content="%s"></head>'
                             '<body><h1>%s</h1><p>%s</p></body></html>' % (title, desc, title, body))
        self.send(404, '<html><body>Not found</body></html>')

    def send(self, status, text):
        data = text.encode('utf-8')
        self.send_response(status)
        self.send_header('Content-Type', 'text/html; charset=utf-8')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, fmt, *args):
        sys.stderr.write('%s\n' % (fmt % args))

if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
