// Stand-in for the farm's Publishing Agent and its RemoteSettings.dll, which cannot be had.
// This is not the real thing. Here: the commands on the user sessions and processes of RD Session Hosts
// (the sessions of data/inventory.ini [rds-sessions], see rdsSessions() in Servers.cpp).
#include "farm.h"

namespace {

// The RDS (table 1) of that ID, or null with "Object with ID n was not found".
ListObj* rds(Farm& F, uint32_t rdsId, char16_t** err) {
    auto& objs = F.lists[1].objs;
    auto it = objs.find(rdsId);
    if (it != objs.end()) return &it->second;
    fail(err, notFoundError(rdsId));
    return nullptr;
}

}  // namespace

// command (RDSSessionCmd): 0 LogOff (the session ends), 1 Disconnect.
EXPORT int Sett_RDSSessionCmd(uint64_t h, uint32_t rdsId, uint32_t sessionId, uint32_t command, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    ListObj* o = rds(F, rdsId, err);
    if (!o) return 0;
    if (command > 1) return fail(err, "Unknown session command " + std::to_string(command));
    auto& sessions = rdsSessions();
    for (auto it = sessions.begin(); it != sessions.end(); ++it) {
        if (!ieq(it->server, o->name) || it->id != sessionId) continue;
        if (command == 0) sessions.erase(it);
        else it->disconnected = true;
        return 1;
    }
    return fail(err, "Session " + std::to_string(sessionId) + " was not found on " + o->name);
}

// command (RDSProcessCmd): 0 Kill.
EXPORT int Sett_RDSProcessCmd(uint64_t h, uint32_t rdsId, uint32_t pid, uint32_t command, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    ListObj* o = rds(F, rdsId, err);
    if (!o) return 0;
    if (command > 0) return fail(err, "Unknown process command " + std::to_string(command));
    for (auto& s : rdsSessions()) {
        if (!ieq(s.server, o->name)) continue;
        for (auto it = s.apps.begin(); it != s.apps.end(); ++it)
            if (it->first == pid) { s.apps.erase(it); return 1; }
    }
    return fail(err, "Process " + std::to_string(pid) + " was not found on " + o->name);
}
