// Stand-in for the farm's Publishing Agent and its RemoteSettings.dll, which cannot be had.
// This is not the real thing. Here: the hypervisors' VMs (section [vm] of data/inventory.ini), power actions,
// VDI guests, persistent guests, VDI templates and the status, session and process commands of VDI hosts.
#include "farm.h"
#include <climits>
#include <ctime>
#include <vector>

EXPORT int Sett_Enc(const char16_t* plain, char16_t** enc, uint32_t* len);
EXPORT int Sett_Dec(const char16_t* enc, char16_t** plain);

namespace {

const uint32_t kVDIHostTable = 2, kTemplateTable = 5;

struct VM {
    std::string id, host, name, ip, user;
    uint32_t state = 2;                                  // VMState: 1 On, 2 Off, 3 Paused
    uint32_t templateType = 0;                           // non-zero: a template
    uint32_t session = 0;                                // 0 none, 1 active, 2 disconnected
    std::vector<std::pair<uint32_t, std::string>> apps;  // process ID, name
};

struct PersGuest {
    uint32_t id = 0, site = 0, hostId = 0, created = 0;
    std::string user;
};

// All guarded by the farm lock.
std::vector<VM> g_vms;
bool g_vmsLoaded = false;
std::map<std::pair<uint32_t, std::string>, PersGuest> g_pers;  // (host ID, VM ID)
uint32_t g_nextPers = 1;
std::map<uint32_t, std::string> g_templateVM;                  // template ID => VM ID

void loadVMs() {
    if (g_vmsLoaded) return;
    g_vmsLoaded = true;
    std::string text, line;
    readFile(dataDir() + "/inventory.ini", text);
    std::istringstream in(text);
    bool mine = false;
    while (std::getline(in, line)) {
        line = trim(line);
        if (line.empty() || line[0] == '#') continue;
        if (line[0] == '[') { mine = line == "[vm]"; continue; }
        size_t eq = line.find('=');
        if (!mine || eq == std::string::npos) continue;
        std::vector<std::string> f = split(line.substr(eq + 1), ',');
        if (f.size() < 5) continue;
        VM vm;
        vm.id = trim(line.substr(0, eq));
        vm.host = f[0];
        vm.name = f[1];
        vm.state = ieq(f[2], "On") ? 1 : ieq(f[2], "Paused") ? 3 : 2;
        vm.ip = f[3];
        vm.templateType = ieq(f[4], "template") ? 1 : 0;
        if (f.size() > 5 && !f[5].empty()) { vm.user = f[5]; vm.session = 1; }
        uint32_t pid = 1000;
        if (f.size() > 6)
            for (auto& app : split(f[6], ';')) vm.apps.push_back({pid += 4, app});
        g_vms.push_back(vm);
    }
}

// The VDI host list object, or null with "Object with ID n was not found".
ListObj* host(Farm& F, uint32_t hostId, char16_t** err) {
    auto& objs = F.lists[kVDIHostTable].objs;
    auto it = objs.find(hostId);
    if (it != objs.end()) return &it->second;
    fail(err, notFoundError(hostId));
    return nullptr;
}

// The VM of that ID on the host, or null with "VM <id> was not found".
VM* findVM(const ListObj& h, const std::string& id, char16_t** err) {
    loadVMs();
    for (auto& vm : g_vms)
        if (vm.id == id && ieq(vm.host, h.name)) return &vm;
    fail(err, "VM " + id + " was not found");
    return nullptr;
}

std::string key(const std::string& k, const std::string& v) { return "<" + k + ">" + xmlEscape(v) + "</" + k + ">"; }
std::string key(const std::string& k, uint32_t v) { return key(k, std::to_string(v)); }

std::string vmXml(const VM& vm, const ListObj& h) {
    return "<VM>" + key("ID", vm.id) + key("VDIHostID", h.id) + key("SiteID", h.site) + key("Name", vm.name) +
           key("State", vm.state) + key("AllVMState", vm.state) + key("PoolID", "") + key("IP", vm.ip) +
           key("TemplateType", vm.templateType) + key("OSVersion", "Windows 10") + key("OSType", 1) + key("RDPPort", 3389) +
           key("AgentVersion", "17.0") + key("ClientOS", 1) + key("OSx64", 1) + key("OSMajorVersion", 10) + "</VM>";
}

// Replaces the VDI host's XML (its guest settings) and releases its lock.
int saveHost(uint64_t h, uint32_t hostId, const char16_t* guestId, const char16_t* xml, bool checkVM, char16_t** err) {
    Farm& F = farm();
    if (!F.connected(h, err)) return 0;
    ListObj* o = host(F, hostId, err);
    if (!o) return 0;
    if (lockedByOther(*o, h)) return fail(err, lockedError(*o));
    if (checkVM && !findVM(*o, toUtf8(guestId), err)) return 0;
    o->xml = toUtf8(xml);
    o->lock = 0;
    return 1;
}

// The VM of a template, or null with the error set.
VM* templateVM(Farm& F, uint32_t id, char16_t** err) {
    loadVMs();
    auto it = g_templateVM.find(id);
    if (!F.lists[kTemplateTable].objs.count(id) || it == g_templateVM.end()) { fail(err, notFoundError(id)); return nullptr; }
    for (auto& vm : g_vms)
        if (vm.id == it->second) return &vm;
    fail(err, "VM " + it->second + " was not found");
    return nullptr;
}

}  // namespace

// ---- VMs ----

// <RootXML><VM>..</VM>..</RootXML>: the VMs of one VDI host (or of all in the site: host ID 0xFFFFFFFF), or one VM.
EXPORT int Sett_GetVMList(uint64_t h, const char16_t* vmId, uint32_t hostId, uint32_t site, char16_t** xml, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (xml) *xml = nullptr;
    if (!F.connected(h, err)) return 0;
    loadVMs();
    if (hostId != UINT_MAX && !host(F, hostId, err)) return 0;
    std::string id = toUtf8(vmId), s;
    bool found = false;
    for (auto& e : F.lists[kVDIHostTable].objs) {
        const ListObj& o = e.second;
        if (hostId == UINT_MAX ? !inSite(o, kVDIHostTable, site) : o.id != hostId) continue;
        for (auto& vm : g_vms)
            if (ieq(vm.host, o.name) && (id.empty() || vm.id == id)) { s += vmXml(vm, o); found = true; }
    }
    if (!id.empty() && !found) return fail(err, "VM " + id + " was not found");
    out(xml, "<RootXML>" + s + "</RootXML>");
    return 1;
}

// action (VMPowerActions): 1 Start, 2 Stop, 3 Reset, 4 Suspend.
EXPORT int Sett_VDIControlGuest(uint64_t h, const char16_t* vmId, uint32_t hostId, uint32_t /*site*/, uint32_t action, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    ListObj* o = host(F, hostId, err);
    VM* vm = o ? findVM(*o, toUtf8(vmId), err) : nullptr;
    if (!vm) return 0;
    if (action < 1 || action > 4) return fail(err, "Unknown power action " + std::to_string(action));
    vm->state = action == 2 ? 2 : action == 4 ? 3 : 1;
    if (action == 2) { vm->user.clear(); vm->session = 0; vm->apps.clear(); }
    return 1;
}

// ---- VDI guests (their settings are kept in the VDI host's XML) ----

// A guest's default settings: the current ones (generic table 28) of the site that administrators connect to.
EXPORT int Sett_GetNewDefGuestSettObj(char16_t** xml) {
    Farm& F = farm();
    auto l = F.lock();
    if (xml) *xml = nullptr;
    std::string* sett = F.siteData(F.gens, "gen", 28, F.firstSite());
    if (!sett) return 0;
    out(xml, *sett);
    return 1;
}

// computer name, flags, install and its account: no agent is installed by the stand-in.
EXPORT int Sett_NewVDIGuestObj(uint64_t h, uint32_t hostId, uint32_t /*site*/, const char16_t* /*hostName*/, const char16_t* guestId,
                               const char16_t* /*computerName*/, uint32_t /*flags*/, const char16_t* xml, int /*install*/,
                               const char16_t* /*username*/, const char16_t* /*password*/, char16_t** err) {
    auto l = farm().lock();
    return saveHost(h, hostId, guestId, xml, true, err);
}

EXPORT int Sett_RemoveVDIGuestObj(uint64_t h, uint32_t hostId, uint32_t /*site*/, const char16_t* /*hostName*/, const char16_t* guestId,
                                  const char16_t* /*computerName*/, uint32_t /*flags*/, const char16_t* xml, int /*uninstall*/,
                                  const char16_t* /*username*/, const char16_t* /*password*/, int /*clearAgentVersion*/, char16_t** err) {
    auto l = farm().lock();
    return saveHost(h, hostId, guestId, xml, false, err);
}

// ---- Persistent guests: a VM kept for one user ----

EXPORT int Sett_GetListOfPersGuestObj(uint64_t h, uint32_t site, char16_t** xml, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (xml) *xml = nullptr;
    if (!F.connected(h, err)) return 0;
    loadVMs();
    std::string s = "<ItemList>";
    for (auto& e : g_pers) {
        const PersGuest& p = e.second;
        auto ho = F.lists[kVDIHostTable].objs.find(p.hostId);
        if (p.site != site || ho == F.lists[kVDIHostTable].objs.end()) continue;
        std::string name;
        for (auto& vm : g_vms)
            if (vm.id == e.first.second && ieq(vm.host, ho->second.name)) name = vm.name;
        s += "<Item>" + key("ID", p.id) + "<RootXML>" + key("GuestID", e.first.second) + key("GuestName", name) +
             key("HostID", p.hostId) + key("HostName", ho->second.name) + key("State", 1) + key("User", p.user) +
             key("LastUsed", p.created) + key("TimeCreated", p.created) + "</RootXML></Item>";
    }
    out(xml, s + "</ItemList>");
    return 1;
}

// Keeps the VM for the user (a new persistent guest, or the one of that VM given to another user).
EXPORT int Sett_SetPersGuestObj(uint64_t h, uint32_t hostId, const char16_t* guestId, uint32_t site, const char16_t* user, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    ListObj* o = host(F, hostId, err);
    if (!o || !findVM(*o, toUtf8(guestId), err)) return 0;
    PersGuest& p = g_pers[{hostId, toUtf8(guestId)}];
    if (!p.id) { p.id = g_nextPers++; p.created = uint32_t(time(nullptr)); }
    p.hostId = hostId;
    p.site = site;
    p.user = toUtf8(user);
    return 1;
}

EXPORT int Sett_RemovePersGuestObjByID(uint64_t h, uint32_t hostId, const char16_t* guestId, uint32_t /*site*/, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    if (!g_pers.erase({hostId, toUtf8(guestId)})) return fail(err, "Persistent guest " + toUtf8(guestId) + " was not found");
    return 1;
}

// ---- VDI templates: list objects of table 5 made from a VM, which becomes a template ----

EXPORT int Sett_SaveNewVDITemplateObj(uint64_t h, const char16_t* name, const char16_t* xml, uint32_t hostId, uint32_t site,
                                      const char16_t* guestId, uint32_t* id, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    ListTable* t = F.listTable(kTemplateTable, err);
    ListObj* ho = t ? host(F, hostId, err) : nullptr;
    VM* vm = ho ? findVM(*ho, toUtf8(guestId), err) : nullptr;
    if (!vm) return 0;
    ListObj o;
    o.name = toUtf8(name);
    if (findByName(*t, kTemplateTable, o.name, site)) return fail(err, o.name + " already exists");
    if (vm->templateType) return fail(err, "VM " + vm->id + " is already a template");
    vm->templateType = 1;
    o.id = t->next++;
    o.site = site;
    o.xml = toUtf8(xml);
    t->objs[o.id] = o;
    g_templateVM[o.id] = vm->id;
    if (id) *id = o.id;
    return 1;
}

// deleteGuests: the stand-in makes no guests from templates. The template's VM is a VM again.
EXPORT int Sett_RemoveVDITemplateObj(uint64_t h, const char16_t* /*name*/, uint32_t id, int /*deleteGuests*/, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    auto& objs = F.lists[kTemplateTable].objs;
    auto it = objs.find(id);
    if (it == objs.end()) return fail(err, notFoundError(id));
    if (lockedByOther(it->second, h)) return fail(err, lockedError(it->second));
    VM* vm = templateVM(F, id, nullptr);
    if (vm) vm->templateType = 0;
    objs.erase(it);
    g_templateVM.erase(id);
    return 1;
}

EXPORT int Sett_SetVDITemplateObj(uint64_t h, uint32_t id, uint32_t site, const char16_t* name, uint32_t /*flags*/, const char16_t* xml, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    auto& objs = F.lists[kTemplateTable].objs;
    auto it = objs.find(id);
    if (it == objs.end()) return fail(err, notFoundError(id));
    ListObj& o = it->second;
    if (lockedByOther(o, h)) return fail(err, lockedError(o));
    std::string newName = toUtf8(name);
    if (!newName.empty() && findByName(F.lists[kTemplateTable], kTemplateTable, newName, site ? site : o.site, id))
        return fail(err, newName + " already exists");
    if (!newName.empty()) o.name = newName;
    if (site) o.site = site;
    o.xml = toUtf8(xml);
    o.lock = 0;
    return 1;
}

// Template passwords use the stand-in's encoding (see Sett_Enc in RemoteSettings.cpp).
EXPORT int Sett_EncTemplatePass(const char16_t* plain, char16_t** enc, uint32_t* len) { return Sett_Enc(plain, enc, len); }

EXPORT int Sett_DecTemplatePass(const char16_t* enc, int /*unicode*/, char16_t** plain) { return Sett_Dec(enc, plain); }

// command (VDITemplateCmd): 0 EnterMaintenance (the template's VM runs), 1 ExitMaintenance (it stops).
EXPORT int Sett_VDITemplateCmd(uint64_t h, uint32_t id, uint32_t command, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    VM* vm = templateVM(F, id, err);
    if (!vm) return 0;
    if (command > 1) return fail(err, "Unknown template command " + std::to_string(command));
    vm->state = command == 0 ? 1 : 2;
    return 1;
}

// ---- VDI host status and the commands on its guests' sessions and processes ----

// <RootXML><VDIHostID/><Server/><Guests><Guest0001><ID/><Name/><State/><User/><SessionState/><Apps><App0001><PID/><Name/>..
EXPORT int Sett_GetVDIHostStatus(uint64_t h, uint32_t hostId, uint32_t /*site*/, char16_t** xml, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (xml) *xml = nullptr;
    if (!F.connected(h, err)) return 0;
    loadVMs();
    ListObj* o = host(F, hostId, err);
    if (!o) return 0;
    std::string s = "<RootXML>" + key("VDIHostID", o->id) + key("Server", o->name) + "<Guests>";
    char n[8];
    int g = 0;
    for (auto& vm : g_vms) {
        if (!ieq(vm.host, o->name)) continue;
        snprintf(n, sizeof n, "%04d", ++g);
        s += std::string("<Guest") + n + ">" + key("ID", vm.id) + key("Name", vm.name) + key("State", vm.state) +
             key("User", vm.user) + key("SessionState", vm.session) + "<Apps>";
        int a = 0;
        for (auto& app : vm.apps) {
            char m[8];
            snprintf(m, sizeof m, "%04d", ++a);
            s += std::string("<App") + m + ">" + key("PID", app.first) + key("Name", app.second) + "</App" + m + ">";
        }
        s += std::string("</Apps></Guest") + n + ">";
    }
    out(xml, s + "</Guests></RootXML>");
    return 1;
}

// command (VDISessionCmd): 0 LogOff, 1 Disconnect.
EXPORT int Sett_VDISessionCmd(uint64_t h, uint32_t hostId, uint32_t /*site*/, const char16_t* guestId, uint32_t command, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    ListObj* o = host(F, hostId, err);
    VM* vm = o ? findVM(*o, toUtf8(guestId), err) : nullptr;
    if (!vm) return 0;
    if (!vm->session) return fail(err, "VM " + vm->id + " has no session");
    if (command > 1) return fail(err, "Unknown session command " + std::to_string(command));
    if (command == 0) { vm->user.clear(); vm->session = 0; vm->apps.clear(); }
    else vm->session = 2;
    return 1;
}

// command (VDIProcessCmd): 0 Kill.
EXPORT int Sett_VDIProcessCmd(uint64_t h, uint32_t hostId, uint32_t /*site*/, const char16_t* guestId, uint32_t pid, uint32_t command, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    ListObj* o = host(F, hostId, err);
    VM* vm = o ? findVM(*o, toUtf8(guestId), err) : nullptr;
    if (!vm) return 0;
    if (command > 0) return fail(err, "Unknown process command " + std::to_string(command));
    for (auto it = vm->apps.begin(); it != vm->apps.end(); ++it)
        if (it->first == pid) { vm->apps.erase(it); return 1; }
    return fail(err, "Process " + std::to_string(pid) + " was not found on VM " + vm->id);
}
