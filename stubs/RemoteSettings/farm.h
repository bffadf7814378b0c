// Stand-in for the farm's Publishing Agent and its RemoteSettings.dll, which cannot be had.
// This is not the real thing: it keeps a small farm in memory so that the module's code can run.
// This header holds the in-memory store and the helpers that every Sett_* export uses.
#pragma once
#include <dlfcn.h>
#include <cstdint>
#include <cstdlib>
#include <cstring>
#include <fstream>
#include <map>
#include <mutex>
#include <set>
#include <sstream>
#include <string>
#include <sys/stat.h>
#include <ctime>
#include <unistd.h>
#include <vector>

#define EXPORT extern "C" __attribute__((visibility("default")))

// ---- Strings: the C# side passes and receives UTF-16; the store keeps UTF-8. ----

inline std::string toUtf8(const char16_t* s) {  // null => ""
    std::string out;
    for (; s && *s; ++s) {
        uint32_t c = *s;
        if (c >= 0xD800 && c <= 0xDBFF && s[1] >= 0xDC00 && s[1] <= 0xDFFF) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00);
            ++s;
        } else if (c >= 0xD800 && c <= 0xDFFF) {
            c = 0xFFFD;  // unpaired surrogate
        }
        if (c < 0x80) out += char(c);
        else if (c < 0x800) out += {char(0xC0 | c >> 6), char(0x80 | (c & 0x3F))};
        else if (c < 0x10000) out += {char(0xE0 | c >> 12), char(0x80 | (c >> 6 & 0x3F)), char(0x80 | (c & 0x3F))};
        else out += {char(0xF0 | c >> 18), char(0x80 | (c >> 12 & 0x3F)), char(0x80 | (c >> 6 & 0x3F)), char(0x80 | (c & 0x3F))};
    }
    return out;
}

inline std::u16string toUtf16(const std::string& s) {  // malformed bytes => U+FFFD
    std::u16string out;
    size_t i = 0;
    while (i < s.size()) {
        unsigned char b = s[i++];
        int n = b < 0x80 ? 0 : (b & 0xE0) == 0xC0 ? 1 : (b & 0xF0) == 0xE0 ? 2 : (b & 0xF8) == 0xF0 ? 3 : -1;
        uint32_t c = n <= 0 ? b : b & (0x3F >> n);
        for (int k = 0; k < n; ++k) {
            if (i >= s.size() || ((unsigned char)s[i] & 0xC0) != 0x80) { n = -1; break; }
            c = c << 6 | ((unsigned char)s[i++] & 0x3F);
        }
        if (n < 0 || c > 0x10FFFF) c = 0xFFFD;
        if (c >= 0x10000) {
            c -= 0x10000;
            out += char16_t(0xD800 + (c >> 10));
            out += char16_t(0xDC00 + (c & 0x3FF));
        } else {
            out += char16_t(c);
        }
    }
    return out;
}

// A malloc'd, NUL-terminated copy: the caller frees it with Sett_FreeMem.
inline char16_t* dup16(const std::u16string& s) {
    char16_t* p = (char16_t*)malloc((s.size() + 1) * sizeof(char16_t));
    if (!p) return nullptr;
    memcpy(p, s.data(), s.size() * sizeof(char16_t));
    p[s.size()] = 0;
    return p;
}

// Hands a string back through a `ref IntPtr` parameter.
inline void out(char16_t** dst, const std::string& s) {
    if (dst) *dst = dup16(toUtf16(s));
}

// Sets the error text and returns 0 (the C# `false`).
inline int fail(char16_t** err, const std::string& msg) {
    if (err) out(err, msg);
    return 0;
}

inline std::string lower(std::string s) {  // ASCII letters only
    for (char& c : s)
        if (c >= 'A' && c <= 'Z') c = char(c - 'A' + 'a');
    return s;
}

inline bool ieq(const std::string& a, const std::string& b) { return lower(a) == lower(b); }

inline bool isThisMachine(const std::string& server) {
    char host[256] = {0};
    gethostname(host, sizeof host - 1);
    return ieq(server, "localhost") || server == "127.0.0.1" || server == "::1" || (host[0] && ieq(server, host));
}

inline std::string trim(const std::string& s) {
    size_t b = s.find_first_not_of(" \t\r\n"), e = s.find_last_not_of(" \t\r\n");
    return b == std::string::npos ? "" : s.substr(b, e - b + 1);
}

inline std::string replaceAll(std::string s, const std::string& from, const std::string& to) {
    for (size_t p = s.find(from); p != std::string::npos; p = s.find(from, p + to.size()))
        s.replace(p, from.size(), to);
    return s;
}

inline std::string xmlEscape(const std::string& s) {
    std::string r;
    for (char c : s)
        r += c == '&' ? "&amp;" : c == '<' ? "&lt;" : c == '>' ? "&gt;" : c == '"' ? "&quot;" : c == '\'' ? "&apos;" : std::string(1, c);
    return r;
}

// Drops a leading XML declaration and comments, so a document can be embedded in another.
inline std::string stripProlog(const std::string& s) {
    size_t p = 0;
    for (;;) {
        p = s.find_first_not_of(" \t\r\n", p);
        if (p == std::string::npos) return "";
        const char* end = s.compare(p, 2, "<?") == 0 ? "?>" : s.compare(p, 4, "<!--") == 0 ? "-->" : nullptr;
        if (!end) return s.substr(p);
        size_t e = s.find(end, p);
        if (e == std::string::npos) return "";
        p = e + strlen(end);
    }
}

// Where the element <key ...>..</key> (or <key/>) starts and ends in xml: the first one from `from`; npos if none.
inline size_t findKey(const std::string& xml, const std::string& key, size_t& end, size_t from = 0) {
    size_t b = xml.find("<" + key, from);
    while (b != std::string::npos && std::string(" >/").find(xml[b + key.size() + 1]) == std::string::npos)
        b = xml.find("<" + key, b + 1);
    if (b == std::string::npos) return b;
    size_t gt = xml.find('>', b);
    end = xml[gt - 1] == '/' ? gt + 1 : xml.find("</" + key + ">", gt) + key.size() + 3;
    return b;
}

// The text of element <key> in a stored XML document ("" when missing or empty), its entities decoded.
inline std::string xmlValue(const std::string& xml, const std::string& key) {
    size_t end, b = findKey(xml, key, end);
    if (b == std::string::npos || xml[xml.find('>', b) - 1] == '/') return "";
    size_t gt = xml.find('>', b) + 1;
    std::string v = xml.substr(gt, end - key.size() - 3 - gt);
    for (auto e : {std::make_pair("&lt;", "<"), {"&gt;", ">"}, {"&quot;", "\""}, {"&apos;", "'"}, {"&#xD;", "\r"}, {"&amp;", "&"}})
        v = replaceAll(v, e.first, e.second);
    return v;
}

// The items of s between each sep, trimmed; empty items are kept.
inline std::vector<std::string> split(const std::string& s, char sep) {
    std::vector<std::string> r;
    std::istringstream in(s);
    std::string part;
    while (std::getline(in, part, sep)) r.push_back(trim(part));
    return r;
}

// ---- Files: the folder "RemoteSettings" beside this library, or $RAS_STANDIN_DATA. ----

inline std::string dataDir() {
    const char* env = getenv("RAS_STANDIN_DATA");
    if (env && *env) return env;
    Dl_info info{};
    if (dladdr((const void*)&dataDir, &info) && info.dli_fname) {
        std::string self = info.dli_fname;
        size_t slash = self.rfind('/');
        return (slash == std::string::npos ? std::string(".") : self.substr(0, slash)) + "/RemoteSettings";
    }
    return "RemoteSettings";
}

inline bool readFile(const std::string& path, std::string& text) {
    std::ifstream f(path, std::ios::binary);
    if (!f) return false;
    std::ostringstream ss;
    ss << f.rdbuf();
    text = ss.str();
    return true;
}

// The outbox folder: $RAS_STANDIN_OUTBOX, or "outbox" in the data folder.
inline std::string outboxDir() {
    const char* env = getenv("RAS_STANDIN_OUTBOX");
    std::string dir = env && *env ? env : dataDir() + "/outbox";
    mkdir(dir.c_str(), 0755);
    return dir;
}

// templates/<kind>_<table>.xml: what a new object (list), a fresh generic table (gen) or
// a fresh default object (def) holds. A table exists only if its template does.
inline bool readTemplate(const char* kind, uint32_t table, std::string& xml) {
    if (!readFile(dataDir() + "/templates/" + kind + "_" + std::to_string(table) + ".xml", xml)) return false;
    xml = trim(stripProlog(xml));
    return true;
}

const char* const kNamePlaceholder = "{{NAME}}";  // in list templates: the object's name
const char* const kSitePlaceholder = "{{SITE}}";  // in list templates: the site the object is made in
const uint32_t kSiteTable = 9;                     // list table whose objects are the sites

// ---- The store ----

struct ListObj {
    uint32_t id = 0, site = 0;
    std::string name, xml;  // xml: the whole <RootXML> document, exactly as saved
    uint64_t lock = 0;      // handle holding the lock, 0 = none
    bool agent = false;     // an agent was installed on the server (saved with install)
};

struct ListTable {
    uint32_t next = 1;
    std::map<uint32_t, ListObj> objs;
};

using SiteData = std::map<std::pair<uint32_t, uint32_t>, std::string>;  // (table, site) => XML

struct Farm {
    std::mutex mu;
    bool loaded = false;
    std::map<std::string, std::string> settings;  // settings.ini
    uint64_t nextHandle = 1;
    std::set<uint64_t> conns;
    std::map<uint64_t, std::pair<std::string, time_t>> logons;  // handle => administrator, logon time
    std::map<uint32_t, ListTable> lists;
    SiteData gens, defs;                     // generic tables, default objects
    std::map<uint32_t, uint64_t> tableLocks; // table => handle (generic tables, default objects, LockTable)
    uint32_t supportRequests = 0;            // support requests sent

    // Locks the farm for one call, loading it on first use.
    std::unique_lock<std::mutex> lock() {
        std::unique_lock<std::mutex> l(mu);
        load();
        return l;
    }

    void load() {
        if (loaded) return;
        loaded = true;
        std::string text, line;
        readFile(dataDir() + "/settings.ini", text);
        std::istringstream in(text);
        while (std::getline(in, line)) {
            size_t eq = line.find('=');
            if (line.empty() || line[0] == '#' || eq == std::string::npos) continue;
            settings[trim(line.substr(0, eq))] = trim(line.substr(eq + 1));
        }
        // The first site; as the only one it is the licensing site (Site.LicensingSite, key Master).
        std::string xml;
        if (readTemplate("list", kSiteTable, xml)) {
            ListTable& t = lists[kSiteTable];
            ListObj o;
            o.id = t.next++;
            o.site = o.id;
            o.name = settings["site"];
            o.xml = replaceAll(replaceAll(xml, kNamePlaceholder, xmlEscape(o.name)), "<Master>0</Master>", "<Master>1</Master>");
            t.objs[o.id] = o;
        }
    }

    uint32_t firstSite() {
        auto& sites = lists[kSiteTable].objs;
        return sites.empty() ? 0 : sites.begin()->first;
    }

    // Clears *err; false with "Not connected" unless h is a live connection.
    bool connected(uint64_t h, char16_t** err) {
        if (err) *err = nullptr;
        if (conns.count(h)) return true;
        fail(err, "Not connected");
        return false;
    }

    // Releases every lock held by h.
    void release(uint64_t h) {
        for (auto& t : lists)
            for (auto& o : t.second.objs)
                if (o.second.lock == h) o.second.lock = 0;
        for (auto it = tableLocks.begin(); it != tableLocks.end();)
            it = it->second == h ? tableLocks.erase(it) : std::next(it);
    }

    bool tableLockedByOther(uint32_t table, uint64_t h) {
        auto it = tableLocks.find(table);
        return it != tableLocks.end() && it->second != h;
    }

    // The list table, or null with "Unknown table <n>" when it has no template.
    ListTable* listTable(uint32_t table, char16_t** err) {
        std::string xml;
        if (readTemplate("list", table, xml)) return &lists[table];
        fail(err, "Unknown table " + std::to_string(table));
        return nullptr;
    }

    // The site's XML of a generic table or default object, made from its template on first use;
    // null when the table has no template.
    std::string* siteData(SiteData& m, const char* kind, uint32_t table, uint32_t site) {
        auto key = std::make_pair(table, site);
        auto it = m.find(key);
        if (it != m.end()) return &it->second;
        std::string xml;
        if (!readTemplate(kind, table, xml)) return nullptr;
        return &(m[key] = xml);
    }
};

inline Farm& farm() {
    static Farm f;
    return f;
}

// Whether an object is seen from `site`: site 0 sees all sites; the Site table is farm-wide.
inline bool inSite(const ListObj& o, uint32_t table, uint32_t site) {
    return table == kSiteTable || site == 0 || o.site == site;
}

// The object of that name (case-insensitive) seen from `site`, other than `except`; or null.
inline ListObj* findByName(ListTable& t, uint32_t table, const std::string& name, uint32_t site, uint32_t except = 0) {
    for (auto& e : t.objs)
        if (e.first != except && inSite(e.second, table, site) && ieq(e.second.name, name)) return &e.second;
    return nullptr;
}

inline bool lockedByOther(const ListObj& o, uint64_t h) { return o.lock && o.lock != h; }
inline std::string lockedError(const ListObj& o) { return o.name + " is locked by another administrator"; }
inline std::string tableLockedError(uint32_t table) { return "Table " + std::to_string(table) + " is locked by another administrator"; }
inline std::string notFoundError(uint32_t id) { return "Object with ID " + std::to_string(id) + " was not found"; }

// A user session on an RD Session Host, from data/inventory.ini [rds-sessions]: loaded once by rdsSessions()
// (Servers.cpp), guarded by the farm lock; Get-RDSStatus and Get-RDSession show them, Sessions.cpp acts on them.
struct RDSession {
    std::string server, user;
    uint32_t id = 0;                                     // per server, from 1
    bool disconnected = false;
    std::vector<std::pair<uint32_t, std::string>> apps;  // process ID, name
};

std::vector<RDSession>& rdsSessions();
