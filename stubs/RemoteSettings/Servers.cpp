// Stand-in for the farm's Publishing Agent and its RemoteSettings.dll, which cannot be had.
// This file holds the farm servers' runtime side: their status, and the files uploaded to a gateway.
#include "farm.h"
#include <vector>

namespace {

// An enabled server whose agent was installed is "OK".
std::string agentState(const ListObj& o) {
    if (xmlValue(o.xml, "Enabled") != "1") return "Disabled";
    return o.agent ? "OK" : "Agent not installed";
}

// The <Sessions> of the status of the RDS of that server name.
std::string rdsSessionsXml(const std::string& server) {
    std::string s;
    for (auto& r : rdsSessions()) {
        if (!ieq(r.server, server)) continue;
        s += "<Session><SessionID>" + std::to_string(r.id) + "</SessionID><User>" + xmlEscape(r.user) + "</User><State>" +
             (r.disconnected ? "Disconnected" : "Active") + "</State><Apps>";
        for (auto& app : r.apps) s += "<App><PID>" + std::to_string(app.first) + "</PID><Name>" + xmlEscape(app.second) + "</Name></App>";
        s += "</Apps></Session>";
    }
    return "<Sessions>" + s + "</Sessions>";
}

}  // namespace

// data/inventory.ini, section [rds-sessions]: "<server> = <user>: <app>, <app>", one line a session.
// Sessions are numbered per server from 1, processes from 1004 in steps of 4.
std::vector<RDSession>& rdsSessions() {
    static std::vector<RDSession> sessions;
    static bool loaded = false;
    if (loaded) return sessions;
    loaded = true;
    std::string text, line;
    readFile(dataDir() + "/inventory.ini", text);
    std::istringstream in(text);
    bool mine = false;
    uint32_t pid = 1000;
    while (std::getline(in, line)) {
        line = trim(line);
        if (line.empty() || line[0] == '#') continue;
        if (line[0] == '[') { mine = line == "[rds-sessions]"; continue; }
        size_t eq = line.find('='), colon = line.find(':', eq);
        if (!mine || eq == std::string::npos) continue;
        RDSession r;
        r.server = trim(line.substr(0, eq));
        r.user = trim(line.substr(eq + 1, colon == std::string::npos ? std::string::npos : colon - eq - 1));
        for (auto& other : sessions) r.id += ieq(other.server, r.server);
        ++r.id;
        if (colon != std::string::npos)
            for (auto& app : split(line.substr(colon + 1), ',')) r.apps.push_back({pid += 4, app});
        sessions.push_back(r);
    }
    return sessions;
}

// The status of a server the farm holds (tables 1 RDS, 3 gateway, 7 publishing agent) or of a site (table 9):
// <RootXML><Server/><SiteID/><AgentState/>[<Sessions>..]</RootXML>, or <RootXML><Name/><SiteID/><PAs/><RDSs/><GWs/></RootXML>.
EXPORT int Sett_GetServerStatus(uint64_t h, uint32_t table, uint32_t id, char16_t** xml, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (xml) *xml = nullptr;
    if (!F.connected(h, err)) return 0;
    if (table != 1 && table != 3 && table != 7 && table != kSiteTable) return fail(err, "Unknown table " + std::to_string(table));
    auto& objs = F.lists[table].objs;
    auto it = objs.find(id);
    if (it == objs.end()) return fail(err, notFoundError(id));
    const ListObj& o = it->second;
    std::string s = "<RootXML>";
    if (table == kSiteTable) {
        s += "<Name>" + xmlEscape(o.name) + "</Name><SiteID>" + std::to_string(o.id) + "</SiteID>";
        const char* keys[] = {"PAs", "RDSs", "GWs"};
        uint32_t tables[] = {7, 1, 3};
        for (int k = 0; k < 3; ++k) {
            uint32_t n = 0;
            for (auto& e : F.lists[tables[k]].objs) n += e.second.site == o.id;
            s += std::string("<") + keys[k] + ">" + std::to_string(n) + "</" + keys[k] + ">";
        }
    } else {
        s += "<Server>" + xmlEscape(o.name) + "</Server><SiteID>" + std::to_string(o.site) + "</SiteID><AgentState>" + agentState(o) + "</AgentState>";
        if (table == 1) s += rdsSessionsXml(o.name);
    }
    out(xml, s + "</RootXML>");
    return 1;
}

// Uploads files to the farm: comma-separated file names, their local folders and their target folders.
// The stand-in checks that each file can be read and keeps its contents by target path.
EXPORT int Sett_UploadFiles(uint64_t h, const char16_t* names, const char16_t* localPaths, const char16_t* remotePaths, char16_t** err) {
    static std::map<std::string, std::string> uploaded;  // target path => contents
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    auto n = split(toUtf8(names), ','), from = split(toUtf8(localPaths), ','), to = split(toUtf8(remotePaths), ',');
    if (n.size() != from.size() || n.size() != to.size()) return fail(err, "File names and paths do not match");
    for (size_t i = 0; i < n.size(); ++i) {
        std::string text, path = from[i].empty() ? n[i] : from[i] + "/" + n[i];  // no folder: the current one
        if (!readFile(path, text)) return fail(err, "Cannot read " + path);
        uploaded[to[i] + "\\" + n[i]] = text;
    }
    return 1;
}

// Checks that the certificate file holds a PEM certificate and the key file a PEM private key.
EXPORT int Sett_ValidSSLFiles(const char16_t* certFile, const char16_t* keyFile, char16_t** err) {
    if (err) *err = nullptr;
    std::string cert, key, certPath = toUtf8(certFile), keyPath = toUtf8(keyFile);
    if (!readFile(certPath, cert)) return fail(err, "Cannot read the certificate file " + certPath);
    if (!readFile(keyPath, key)) return fail(err, "Cannot read the private key file " + keyPath);
    if (cert.find("-----BEGIN CERTIFICATE-----") == std::string::npos || cert.find("-----END CERTIFICATE-----") == std::string::npos)
        return fail(err, certPath + " is not a PEM certificate");
    size_t b = key.find("-----BEGIN "), e = key.find("PRIVATE KEY-----");
    if (b == std::string::npos || e == std::string::npos || e < b || key.find("-----END ", e) == std::string::npos)
        return fail(err, keyPath + " is not a PEM private key");
    return 1;
}
