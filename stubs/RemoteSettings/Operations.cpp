// Stand-in for the farm's Publishing Agent and its RemoteSettings.dll, which cannot be had.
// This file holds the farm operations that reach outside the farm: what would be sent is kept in the outbox.
#include "farm.h"

EXPORT int Sett_SendSupportRequest(uint64_t h, const char16_t* email, const char16_t* description, char16_t** result, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (result) *result = nullptr;
    if (!F.connected(h, err)) return 0;
    std::string to = toUtf8(email);
    if (to.find('@') == std::string::npos) return fail(err, "Invalid e-mail address: " + to);
    uint32_t number = ++F.supportRequests;
    std::ofstream box(outboxDir() + "/support-requests.txt", std::ios::app);
    box << "Request " << number << "\nFrom: " << to << "\n" << toUtf8(description) << "\n\n";
    if (!box) return fail(err, "Cannot write the outbox");
    out(result, "Support request " + std::to_string(number) + " was sent; the answer goes to " + to);
    return 1;
}
