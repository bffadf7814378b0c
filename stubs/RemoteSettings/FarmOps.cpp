// Stand-in for the farm's Publishing Agent and its RemoteSettings.dll, which cannot be had.
// This file holds farm operations: the licence (the stand-in licensing server always refuses), the sessions of the
// administrators logged on, the agents of the servers the farm holds, and the farms created from this one.
#include "farm.h"

namespace {

// An agent's runtime side, by (table, server ID).
struct Agent {
    bool removed = false;
    uint32_t level = 0;             // RASAgentLogLevel: Standard, Extended, Verbose
    std::string version = "17.1.1"; // installed before the farm was updated to 17.1.2
    std::string log;
};

const char* const kLogLevels[] = {"Standard", "Extended", "Verbose"};
enum AgentCmd { Info, Remove, Update, SetLogLevel, ClearLogs, RetrieveLogs };

}  // namespace

// Activation and deactivation go to the licensing server, which the stand-in stands for: it always refuses.
EXPORT int Sett_ActivateLicense(uint64_t h, const char16_t* /*email*/, const char16_t* /*password*/, const char16_t* /*key*/,
                                int activate, char16_t** result) {
    auto l = farm().lock();
    if (!farm().connected(h, result)) return 0;
    return fail(result, activate ? "The licensing server refused to activate the license" : "The farm has no activated license");
}

EXPORT int Sett_GetLicenseInfo(uint64_t h, char16_t** xml, char16_t** err) {
    auto l = farm().lock();
    if (xml) *xml = nullptr;
    if (!farm().connected(h, err)) return 0;
    out(xml, "<RootXML><Activated>0</Activated><LicenseType>None</LicenseType></RootXML>");
    return 1;
}

// <Sessions><Session><ID/><User/><LogonTime/></Session>..</Sessions>: the live connections, this one included.
EXPORT int Sett_GetAdminSessions(uint64_t h, char16_t** xml, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (xml) *xml = nullptr;
    if (!F.connected(h, err)) return 0;
    std::string s = "<Sessions>";
    for (uint64_t c : F.conns) {
        char when[32];
        strftime(when, sizeof when, "%Y-%m-%dT%H:%M:%SZ", gmtime(&F.logons[c].second));
        s += "<Session><ID>" + std::to_string(c) + "</ID><User>" + xmlEscape(F.logons[c].first) + "</User><LogonTime>" + when + "</LogonTime></Session>";
    }
    out(xml, s + "</Sessions>");
    return 1;
}

// command 0: log the session off (its handle is no longer connected).
EXPORT int Sett_AdminSessionCmd(uint64_t h, uint32_t id, uint32_t command, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    if (!F.conns.count(id)) return fail(err, "Session " + std::to_string(id) + " was not found");
    if (command != 0) return fail(err, "Unknown command " + std::to_string(command));
    F.conns.erase(id);
    F.release(id);
    return 1;
}

// Acts on the agents of the servers the farm holds (tables 1 RDS, 2 VDI host, 3 gateway, 7 publishing agent) of that
// name (all if empty), site (0 = all) and type (table; 0 = all), and returns them: <Agents><Agent><Server/><ServerType/>
// <SiteID/><Version/><LogLevel/><Log/></Agent>..</Agents>. A server has an agent once installed; a VDI host's is its own.
EXPORT int Sett_RASAgentCmd(uint64_t h, const char16_t* server, uint32_t site, uint32_t type, uint32_t command, uint32_t value,
                            char16_t** xml, char16_t** err) {
    static std::map<std::pair<uint32_t, uint32_t>, Agent> agents;
    Farm& F = farm();
    auto l = F.lock();
    if (xml) *xml = nullptr;
    if (!F.connected(h, err)) return 0;
    if (command > RetrieveLogs) return fail(err, "Unknown command " + std::to_string(command));
    if (command == SetLogLevel && value > 2) return fail(err, "Unknown log level " + std::to_string(value));
    std::string name = toUtf8(server), s;
    for (uint32_t table : {1u, 2u, 3u, 7u}) {
        if (type && type != table) continue;
        for (auto& e : F.lists[table].objs) {
            ListObj& o = e.second;
            Agent& a = agents[{table, o.id}];
            if (a.removed || !(table == 2 || o.agent) || (site && o.site != site) || (!name.empty() && !ieq(name, o.name))) continue;
            if (command == Remove) a.removed = true, o.agent = false;
            if (command == Update) a.version = "17.1.2", a.log += "Agent updated to 17.1.2\n";
            if (command == SetLogLevel) a.level = value, a.log += std::string("Log level set to ") + kLogLevels[value] + "\n";
            if (command == ClearLogs) a.log.clear();
            s += "<Agent><Server>" + xmlEscape(o.name) + "</Server><ServerType>" + std::to_string(table) + "</ServerType><SiteID>" +
                 std::to_string(o.site) + "</SiteID><Version>" + a.version + "</Version><LogLevel>" + std::to_string(a.level) +
                 "</LogLevel><Log>" + xmlEscape(a.log) + "</Log></Agent>";
        }
    }
    if (s.empty() && !name.empty()) return fail(err, "No agent was found on " + name);
    out(xml, "<Agents>" + s + "</Agents>");
    return 1;
}

// Creates (create 1) or removes a farm on a server, as the account given (none: this session's). The stand-in
// installs nothing: it keeps the servers that hold a farm created from this one.
EXPORT int Sett_RASFarm(uint64_t h, const char16_t* server, const char16_t* /*username*/, const char16_t* /*password*/, int create,
                        char16_t** err) {
    static std::set<std::string> farms;
    auto l = farm().lock();
    if (!farm().connected(h, err)) return 0;
    std::string name = toUtf8(server);
    if (isThisMachine(name)) return fail(err, name + (create ? " already holds a farm" : " holds the farm you are logged on to"));
    if (create && !farms.insert(lower(name)).second) return fail(err, name + " already holds a farm");
    if (!create && !farms.erase(lower(name))) return fail(err, name + " holds no farm");
    return 1;
}
