<?xml version="1.0" encoding="UTF-8" ?>
<rss version="2.0">
  <channel>
    <title>TheTVDB: New Today</title>
    <link>http://thetvdb.com/</link>
    <description>Episodes airing today</description>
    <item>
      <title>Star Cadets</title>
      <link>http://thetvdb.com/?tab=series&amp;seriesid=80004&amp;lid=7</link>
      <pubDate>Mon, 14 Dec 2026 18:00:00 GMT</pubDate>
    </item>
    <item>
      <title>Harbor Lights</title>
      <link>http://thetvdb.com/?tab=series&amp;seriesid=80001&amp;lid=7</link>
      <pubDate>Mon, 14 Dec 2026 19:00:00 GMT</pubDate>
    </item>
    <item>
      <title>Star Cadets</title>
      <link>http://thetvdb.com/?tab=series&amp;seriesid=80004&amp;lid=7</link>
      <pubDate>Mon, 14 Dec 2026 20:30:00 GMT</pubDate>
    </item>
  </channel>
</rss>
