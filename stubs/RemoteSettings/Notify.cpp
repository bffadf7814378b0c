// Stand-in for the farm's Publishing Agent and its RemoteSettings.dll, which cannot be had.
// This file holds the invitation e-mail: it is sent through the farm's mailbox settings (generic table 26)
// with the invitation settings (generic table 173), and what would be sent is kept in the outbox.
#include "farm.h"

// recipients: e-mail addresses separated by ';'.
EXPORT int Sett_SendInvitationEmail(uint64_t h, uint32_t site, const char16_t* recipients, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    std::string* mail = F.siteData(F.gens, "gen", 26, site);
    std::string* invitation = F.siteData(F.gens, "gen", 173, site);
    if (!mail || !invitation) return fail(err, "Unknown table " + std::to_string(mail ? 173 : 26));
    if (trim(xmlValue(*mail, "SMTPServer")).empty()) return fail(err, "No SMTP server is set in the mailbox settings");
    std::string to, address;
    std::istringstream list(toUtf8(recipients));
    while (std::getline(list, address, ';')) {
        address = trim(address);
        if (address.find('@') == std::string::npos) return fail(err, "Invalid e-mail address: " + address);
        to += (to.empty() ? "" : ", ") + address;
    }
    std::ofstream box(outboxDir() + "/invitations.txt", std::ios::app);
    box << "Via: " << xmlValue(*mail, "SMTPServer") << "\nFrom: " << xmlValue(*mail, "SenderAddr") << "\nTo: " << to
        << "\nSubject: " << xmlValue(*invitation, "Subject") << "\n\n" << xmlValue(*invitation, "Body") << "\n\n";
    if (!box) return fail(err, "Cannot write the outbox");
    return 1;
}
