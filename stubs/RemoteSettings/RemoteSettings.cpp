// Stand-in for the farm's Publishing Agent and its RemoteSettings.dll, which cannot be had.
// This is not the real thing: it keeps a small farm in memory so that the module's code can run.
// Here: start-up, connections, encoding, list objects, generic tables and default objects.
#include "farm.h"

namespace {

// Get of a generic table or default object: the site's XML, locking the table to h if asked.
int getSiteData(SiteData& m, const char* kind, uint64_t h, uint32_t table, uint32_t site, int lock, char16_t** data, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (data) *data = nullptr;
    if (!F.connected(h, err)) return 0;
    std::string* xml = F.siteData(m, kind, table, site);
    if (!xml) return fail(err, "Unknown table " + std::to_string(table));
    if (lock && F.tableLockedByOther(table, h)) return fail(err, tableLockedError(table));
    if (lock) F.tableLocks[table] = h;
    out(data, *xml);
    return 1;
}

// Set of a generic table or default object; the caller holds the farm lock.
int setSiteData(Farm& F, SiteData& m, const char* kind, uint64_t h, uint32_t table, uint32_t site, const char16_t* xml, char16_t** err) {
    if (!F.connected(h, err)) return 0;
    std::string* data = F.siteData(m, kind, table, site);
    if (!data) return fail(err, "Unknown table " + std::to_string(table));
    if (F.tableLockedByOther(table, h)) return fail(err, tableLockedError(table));
    *data = toUtf8(xml);
    return 1;
}

// The list object h may change or unlock; else null with the error set.
ListObj* changeable(Farm& F, uint64_t h, uint32_t table, uint32_t id, char16_t** err) {
    if (!F.connected(h, err)) return nullptr;
    ListTable* t = F.listTable(table, err);
    if (!t) return nullptr;
    auto it = t->objs.find(id);
    if (it == t->objs.end()) { fail(err, notFoundError(id)); return nullptr; }
    if (lockedByOther(it->second, h)) { fail(err, lockedError(it->second)); return nullptr; }
    return &it->second;
}

const char16_t kEncKey = 0x5A3C;

}  // namespace

// ---- Start-up and connections ----

EXPORT int Sett_Init(const char16_t* /*lpName*/) {
    auto l = farm().lock();
    return 1;
}

EXPORT void Sett_Shutdown() {
    Farm& F = farm();
    auto l = F.lock();
    for (uint64_t h : F.conns) F.release(h);
    F.conns.clear();
}

// code: 1 = not this machine, 2 = wrong administrator or password.
EXPORT uint64_t Sett_Connect(const char16_t* username, const char16_t* password, const char16_t* server, uint32_t* siteId, uint32_t* code) {
    Farm& F = farm();
    auto l = F.lock();
    uint32_t c = 0;
    if (!isThisMachine(toUtf8(server)))
        c = 1;
    else if (F.settings["admin"].empty() || !ieq(toUtf8(username), F.settings["admin"]) || toUtf8(password) != F.settings["password"])
        c = 2;
    if (code) *code = c;
    if (c) return 0;
    uint64_t h = F.nextHandle++;
    F.conns.insert(h);
    F.logons[h] = {toUtf8(username), time(nullptr)};
    if (siteId) *siteId = F.firstSite();
    return h;
}

EXPORT int Sett_Disconnect(uint64_t h) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.conns.erase(h)) return 0;
    F.release(h);
    return 1;
}

EXPORT int Sett_ApplySettings(uint64_t h, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    return F.connected(h, err) ? 1 : 0;
}

EXPORT void Sett_FreeMem(void* p) { free(p); }

// ---- Encoding: each UTF-16 unit XOR kEncKey, as 4 hex digits. Not encryption. ----

EXPORT int Sett_Enc(const char16_t* plain, char16_t** enc, uint32_t* len) {
    static const char hex[] = "0123456789abcdef";
    std::u16string s;
    for (const char16_t* p = plain; p && *p; ++p) {
        char16_t u = *p ^ kEncKey;
        for (int shift = 12; shift >= 0; shift -= 4) s += char16_t(hex[(u >> shift) & 0xF]);
    }
    if (enc) *enc = dup16(s);
    if (len) *len = uint32_t(s.size());
    return 1;
}

EXPORT int Sett_Dec(const char16_t* enc, char16_t** plain) {
    if (plain) *plain = nullptr;
    std::u16string in = enc ? enc : u"", s;
    if (in.size() % 4) return 0;
    for (size_t i = 0; i < in.size(); i += 4) {
        unsigned v = 0;
        for (size_t k = i; k < i + 4; ++k) {
            char16_t c = in[k];
            int d = c >= '0' && c <= '9' ? c - '0' : c >= 'a' && c <= 'f' ? c - 'a' + 10 : c >= 'A' && c <= 'F' ? c - 'A' + 10 : -1;
            if (d < 0) return 0;
            v = v * 16 + d;
        }
        char16_t u = char16_t(v) ^ kEncKey;
        if (!u) return 0;
        s += u;
    }
    if (plain) *plain = dup16(s);
    return 1;
}

// ---- List objects ----

EXPORT int Sett_GetNewListObj(uint32_t table, const char16_t* name, uint32_t site, char16_t** xml) {
    if (xml) *xml = nullptr;
    std::string tpl;
    if (!readTemplate("list", table, tpl)) return 0;
    out(xml, replaceAll(replaceAll(tpl, kNamePlaceholder, xmlEscape(toUtf8(name))), kSitePlaceholder, std::to_string(site)));
    return 1;
}

// install: the agent is recorded as installed on the server; restart/username/password/OS type: unused.
EXPORT int Sett_SaveNewListObj(uint64_t h, uint32_t table, const char16_t* name, const char16_t* xml, int install, int /*restart*/,
                               const char16_t* /*username*/, const char16_t* /*password*/, uint32_t /*osType*/, uint32_t site,
                               uint32_t* id, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    ListTable* t = F.listTable(table, err);
    if (!t) return 0;
    ListObj o;
    o.name = toUtf8(name);
    if (findByName(*t, table, o.name, site)) return fail(err, o.name + " already exists");
    o.id = t->next++;
    o.site = (table == kSiteTable) ? o.id : site;  // a site belongs to itself
    o.xml = toUtf8(xml);
    o.agent = install != 0;
    t->objs[o.id] = o;
    if (id) *id = o.id;
    return 1;
}

EXPORT int Sett_GetListObjByName(uint64_t h, uint32_t table, const char16_t* name, int lock, uint32_t site,
                                 char16_t** xml, uint32_t* id, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (xml) *xml = nullptr;
    if (id) *id = 0;
    if (!F.connected(h, err)) return 0;
    ListTable* t = F.listTable(table, err);
    if (!t) return 0;
    ListObj* o = findByName(*t, table, toUtf8(name), site);
    if (!o) return 1;  // not found: id 0
    if (lock && lockedByOther(*o, h)) return fail(err, lockedError(*o));
    if (lock) o->lock = h;
    out(xml, o->xml);
    if (id) *id = o->id;
    return 1;
}

EXPORT int Sett_GetListObjByID(uint64_t h, uint32_t table, uint32_t id, int lock, char16_t** xml, uint32_t* site, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (xml) *xml = nullptr;
    if (!F.connected(h, err)) return 0;
    ListTable* t = F.listTable(table, err);
    if (!t) return 0;
    auto it = t->objs.find(id);
    if (it == t->objs.end()) return 1;  // not found: xml null
    ListObj& o = it->second;
    if (lock && lockedByOther(o, h)) return fail(err, lockedError(o));
    if (lock) o.lock = h;
    out(xml, o.xml);
    if (site) *site = o.site;
    return 1;
}

// <ItemList><Item><ID/><SiteID/><Name/><RootXML>..</RootXML></Item>..</ItemList>
EXPORT int Sett_GetListOfListObj(uint64_t h, uint32_t table, uint32_t site, char16_t** xml, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (xml) *xml = nullptr;
    if (!F.connected(h, err)) return 0;
    ListTable* t = F.listTable(table, err);
    if (!t) return 0;
    std::string s = "<ItemList>";
    for (auto& e : t->objs) {
        const ListObj& o = e.second;
        if (!inSite(o, table, site)) continue;
        s += "<Item><ID>" + std::to_string(o.id) + "</ID><SiteID>" + std::to_string(o.site) + "</SiteID><Name>" +
             xmlEscape(o.name) + "</Name>" + stripProlog(o.xml) + "</Item>";
    }
    out(xml, s + "</ItemList>");
    return 1;
}

// Replaces the name (if given), the site (if non-zero) and the XML, and releases the lock.
EXPORT int Sett_SetListObj(uint64_t h, uint32_t table, uint32_t id, uint32_t site, const char16_t* name, uint32_t /*flags*/,
                           const char16_t* xml, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    ListObj* o = changeable(F, h, table, id, err);
    if (!o) return 0;
    std::string newName = toUtf8(name);
    uint32_t newSite = site ? site : o->site;
    if (!newName.empty() && findByName(F.lists[table], table, newName, newSite, id)) return fail(err, newName + " already exists");
    if (!newName.empty()) o->name = newName;
    o->site = newSite;
    o->xml = toUtf8(xml);
    o->lock = 0;
    return 1;
}

// uninstall/username/password/OS type: no agent is uninstalled by the stand-in. No warning (err null).
EXPORT int Sett_RemoveListObj(uint64_t h, uint32_t table, const char16_t* /*name*/, uint32_t id, int /*uninstall*/,
                              const char16_t* /*username*/, const char16_t* /*password*/, uint32_t /*osType*/, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!changeable(F, h, table, id, err)) return 0;
    F.lists[table].objs.erase(id);
    return 1;
}

EXPORT int Sett_UnlockObjByID(uint64_t h, uint32_t table, uint32_t id, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    ListObj* o = changeable(F, h, table, id, err);
    if (!o) return 0;
    o->lock = 0;
    return 1;
}

// ---- Table locks (any table ID; all sites) ----

EXPORT int Sett_LockTable(uint64_t h, uint32_t table, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    if (F.tableLockedByOther(table, h)) return fail(err, tableLockedError(table));
    F.tableLocks[table] = h;
    return 1;
}

EXPORT int Sett_UnlockTable(uint64_t h, uint32_t table, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    if (F.tableLockedByOther(table, h)) return fail(err, tableLockedError(table));
    F.tableLocks.erase(table);
    return 1;
}

// ---- Generic tables and default objects, per table and site ----

// With lock=1 the returned buffer is the caller's lock token, handed back to Sett_SetGenTable.
EXPORT int Sett_GetGenTable(uint64_t h, uint32_t table, uint32_t site, int lock, char16_t** data, char16_t** err) {
    return getSiteData(farm().gens, "gen", h, table, site, lock, data, err);
}

// A lock token in *rawdata is freed and nulled, and the table lock released.
EXPORT int Sett_SetGenTable(uint64_t h, uint32_t table, uint32_t site, const char16_t* xml, char16_t** rawdata, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!setSiteData(F, F.gens, "gen", h, table, site, xml, err)) return 0;
    if (rawdata && *rawdata) {
        free(*rawdata);
        *rawdata = nullptr;
        F.tableLocks.erase(table);
    }
    return 1;
}

EXPORT int Sett_GetDefaultListObj(uint64_t h, uint32_t table, uint32_t site, int lock, char16_t** xml, char16_t** err) {
    return getSiteData(farm().defs, "def", h, table, site, lock, xml, err);
}

// Stores and releases the table lock.
EXPORT int Sett_SetDefaultListObj(uint64_t h, uint32_t table, uint32_t site, const char16_t* xml, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!setSiteData(F, F.defs, "def", h, table, site, xml, err)) return 0;
    F.tableLocks.erase(table);
    return 1;
}
