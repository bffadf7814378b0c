// Stand-in for the farm's Publishing Agent and its RemoteSettings.dll, which cannot be had.
// This is not the real thing. Here: the test mail (kept in the outbox, no mail server is reached) and
// export/import of the whole stored farm (list objects, generic tables, default objects) to a file.
#include "farm.h"

namespace {

const uint32_t kSystemTable = 26;  // generic table holding the mailbox settings (MailSetup)
const char* const kExportHeader = "RAS stand-in farm export 1";

// A string as "<length>\n<bytes>\n", read back by get.
void put(std::ostream& o, const std::string& s) { o << s.size() << '\n' << s << '\n'; }

bool get(std::istream& in, std::string& s) {
    size_t n;
    if (!(in >> n) || in.get() != '\n') return false;
    s.resize(n);
    in.read(&s[0], n);
    return in && in.get() == '\n';
}

}  // namespace

// Refuses when the mailbox settings name no SMTP server; otherwise appends the mail to the outbox.
EXPORT int Sett_SendTestMail(uint64_t h, const char16_t* recipients, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    std::string* xml = F.siteData(F.gens, "gen", kSystemTable, F.firstSite());
    std::string server = xml ? trim(xmlValue(*xml, "SMTPServer")) : "";
    if (server.empty()) return fail(err, "No SMTP server is set in the mailbox settings");
    std::ofstream box(outboxDir() + "/test-mails.txt", std::ios::app);
    box << "To: " << toUtf8(recipients) << "\nFrom: " << xmlValue(*xml, "SenderAddr") << "\nServer: " << server
        << "\nSubject: Test mail\n\n";
    if (!box) return fail(err, "Cannot write the outbox");
    return 1;
}

EXPORT int Sett_Export(uint64_t h, const char16_t* path, int /*flag*/, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    std::string file = toUtf8(path);
    std::ofstream o(file, std::ios::binary);
    o << kExportHeader << '\n';
    for (auto& t : F.lists) {
        o << "L " << t.first << ' ' << t.second.next << ' ' << t.second.objs.size() << '\n';
        for (auto& e : t.second.objs) {
            o << e.second.id << ' ' << e.second.site << '\n';
            put(o, e.second.name);
            put(o, e.second.xml);
        }
    }
    for (auto& e : F.gens) { o << "G " << e.first.first << ' ' << e.first.second << '\n'; put(o, e.second); }
    for (auto& e : F.defs) { o << "D " << e.first.first << ' ' << e.first.second << '\n'; put(o, e.second); }
    o << "E\n";
    if (!o) return fail(err, "Cannot write " + file);
    return 1;
}

// Replaces the stored farm with the file's, all or nothing.
EXPORT int Sett_Import(uint64_t h, const char16_t* path, int /*flag*/, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    std::string file = toUtf8(path), line, kind;
    std::ifstream in(file, std::ios::binary);
    if (!in) return fail(err, "Cannot read " + file);
    std::map<uint32_t, ListTable> lists;
    SiteData gens, defs;
    bool ok = std::getline(in, line) && line == kExportHeader;
    while (ok && in >> kind && kind != "E") {
        uint32_t a = 0, b = 0;
        size_t n = 0;
        if (kind == "L" && (ok = bool(in >> a >> b >> n))) {
            lists[a].next = b;
            for (size_t k = 0; ok && k < n; ++k) {
                ListObj o;
                ok = in >> o.id >> o.site && get(in, o.name) && get(in, o.xml);
                lists[a].objs[o.id] = o;
            }
        } else if (kind == "G" || kind == "D") {
            ok = bool(in >> a >> b) && get(in, (kind == "G" ? gens : defs)[{a, b}]);
        } else {
            ok = false;
        }
    }
    if (!ok || kind != "E") return fail(err, file + " is not a farm settings file");
    F.lists = lists;
    F.gens = gens;
    F.defs = defs;
    return 1;
}
