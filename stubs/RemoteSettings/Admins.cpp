// Stand-in for the farm's Publishing Agent and its RemoteSettings.dll, which cannot be had.
// This file holds the administrator accounts: objects of list table 33 (template list_33.xml), whose name, SID,
// type and state travel beside their XML. At first use the farm holds the administrator of settings.ini, as the
// directory's account (admin_account, admin_sid). A group made administrator brings its members
// (admin_groups.txt) as UserGroup administrators, as a farm lists the group members that log on.
#include "farm.h"

namespace {

const uint32_t kAdminTable = 33;
const uint32_t kGroup = 1, kUserGroup = 2;  // AdminType

std::string setKey(std::string xml, const std::string& key, const std::string& value) {
    size_t end, p = findKey(xml, key, end);
    if (p == std::string::npos) return xml;
    return xml.replace(p, end - p, "<" + key + ">" + xmlEscape(value) + "</" + key + ">");
}

// The administrators' table, with the logged-on administrator of settings.ini at first use.
ListTable& admins(Farm& F) {
    static bool seeded = false;
    ListTable& t = F.lists[kAdminTable];
    std::string tpl;
    if (!seeded && readTemplate("list", kAdminTable, tpl)) {
        seeded = true;
        ListObj o;
        o.id = t.next++;
        o.name = F.settings["admin_account"];
        o.xml = setKey(replaceAll(tpl, kNamePlaceholder, xmlEscape(o.name)), "SID", F.settings["admin_sid"]);
        t.objs[o.id] = o;
    }
    return t;
}

// The administrator h may change: else null with the error set.
ListObj* changeableAdmin(Farm& F, uint64_t h, uint32_t id, char16_t** err) {
    if (!F.connected(h, err)) return nullptr;
    auto& objs = admins(F).objs;
    auto it = objs.find(id);
    if (it == objs.end()) { fail(err, notFoundError(id)); return nullptr; }
    if (lockedByOther(it->second, h)) { fail(err, lockedError(it->second)); return nullptr; }
    return &it->second;
}

ListObj& addAdmin(ListTable& t, const std::string& name, const std::string& xml) {
    ListObj& o = t.objs[t.next];
    o.id = t.next++;
    o.name = name;
    o.xml = setKey(xml, "AdminName", name);
    return o;
}

// A group administrator's members from admin_groups.txt ("group;member;SID" a line), as UserGroup administrators.
void addMembers(ListTable& t, const ListObj& group) {
    std::string text, line, domain = group.name.find('@') == std::string::npos ? "" : group.name.substr(group.name.find('@'));
    readFile(dataDir() + "/admin_groups.txt", text);
    std::istringstream in(text);
    while (std::getline(in, line)) {
        size_t semi = line.find(';'), semi2 = line.find(';', semi + 1);
        if (line.empty() || line[0] == '#' || semi2 == std::string::npos || !ieq(trim(line.substr(0, semi)) + domain, group.name)) continue;
        std::string name = trim(line.substr(semi + 1, semi2 - semi - 1)) + domain;
        if (findByName(t, kAdminTable, name, 0)) continue;
        std::string xml = setKey(setKey(group.xml, "SID", trim(line.substr(semi2 + 1))), "AdminType", std::to_string(kUserGroup));
        addAdmin(t, name, setKey(xml, "GroupName", group.name));
    }
}

}  // namespace

EXPORT int Sett_GetNewAdminObj(const char16_t* name, char16_t** data) {
    if (data) *data = nullptr;
    std::string tpl;
    if (!readTemplate("list", kAdminTable, tpl)) return 0;
    out(data, replaceAll(tpl, kNamePlaceholder, xmlEscape(toUtf8(name))));
    return 1;
}

EXPORT int Sett_SaveNewAdminObj(uint64_t h, const char16_t* name, const char16_t* data, const char16_t* sid, uint32_t type,
                                uint32_t* id, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    ListTable& t = admins(F);
    std::string n = toUtf8(name), s = toUtf8(sid);
    for (auto& e : t.objs)
        if (ieq(e.second.name, n) || (!s.empty() && ieq(xmlValue(e.second.xml, "SID"), s))) return fail(err, n + " already exists");
    ListObj& o = addAdmin(t, n, setKey(setKey(toUtf8(data), "SID", s), "AdminType", std::to_string(type)));
    if (id) *id = o.id;
    if (type == kGroup) addMembers(t, o);
    return 1;
}

// <ItemList><Item><ID/><Name/><RootXML>..</RootXML></Item>..</ItemList>
EXPORT int Sett_GetListOfAdminObj(uint64_t h, char16_t** data, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (data) *data = nullptr;
    if (!F.connected(h, err)) return 0;
    std::string s = "<ItemList>";
    for (auto& e : admins(F).objs)
        s += "<Item><ID>" + std::to_string(e.first) + "</ID><Name>" + xmlEscape(e.second.name) + "</Name>" + stripProlog(e.second.xml) + "</Item>";
    out(data, s + "</ItemList>");
    return 1;
}

// By SID when one is given, else by *id; not found: success with no XML.
EXPORT int Sett_GetAdminObj(uint64_t h, const char16_t* sid, int lock, uint32_t* id, char16_t** data, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (data) *data = nullptr;
    if (!F.connected(h, err)) return 0;
    std::string s = toUtf8(sid);
    for (auto& e : admins(F).objs) {
        ListObj& o = e.second;
        if (s.empty() ? (!id || o.id != *id) : !ieq(xmlValue(o.xml, "SID"), s)) continue;
        if (lock && lockedByOther(o, h)) return fail(err, lockedError(o));
        if (lock) o.lock = h;
        if (id) *id = o.id;
        out(data, o.xml);
        return 1;
    }
    return 1;
}

// An administrator with specifically defined permissions (not full) goes only with bForceDelete;
// a group takes its UserGroup administrators with it.
EXPORT int Sett_RemoveAdminObj(uint64_t h, uint32_t id, int force, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    ListObj* o = changeableAdmin(F, h, id, err);
    if (!o) return 0;
    if (!force && xmlValue(o->xml, "full") == "0")
        return fail(err, o->name + " has specifically defined permissions; use ForceDelete to remove it");
    auto& objs = F.lists[kAdminTable].objs;
    std::string name = o->name;
    objs.erase(id);
    for (auto it = objs.begin(); it != objs.end();)
        it = ieq(xmlValue(it->second.xml, "GroupName"), name) ? objs.erase(it) : std::next(it);
    return 1;
}

// Replaces the name, SID, type, state and XML, and releases the lock.
EXPORT int Sett_SetAdminObj(uint64_t h, uint32_t id, const char16_t* name, const char16_t* sid, uint32_t type, int enabled,
                            const char16_t* data, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    ListObj* o = changeableAdmin(F, h, id, err);
    if (!o) return 0;
    std::string n = toUtf8(name);
    if (findByName(F.lists[kAdminTable], kAdminTable, n, 0, id)) return fail(err, n + " already exists");
    o->name = n;
    o->xml = setKey(setKey(setKey(setKey(toUtf8(data), "AdminName", n), "SID", toUtf8(sid)), "AdminType", std::to_string(type)),
                    "Enabled", enabled ? "1" : "0");
    o->lock = 0;
    return 1;
}
