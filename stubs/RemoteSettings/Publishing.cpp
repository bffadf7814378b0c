// Stand-in for the farm's Publishing Agent and its RemoteSettings.dll, which cannot be had.
// This is not the real thing: it keeps a small farm in memory so that the module's code can run.
// Here: the publishing tree and the icons of published items.
//
// The tree's items are the list objects of table 17 (so that unlock, export and import reach them); each
// item's type, folder (ParentID) and the item before it in its folder (Previous, 4294967295 for the first)
// are keys of its XML. A new item of type N comes from templates/pub_N.xml.
#include "farm.h"
#include <algorithm>
#include <vector>

namespace {

const uint32_t kPubTable = 17;
const uint32_t kFirst = 4294967295u;      // Previous of the first item of a folder
const uint32_t kFolder = 1;               // RASPubObjects.Folder

std::map<uint32_t, uint64_t> order;       // item => place among the items of its folder (guarded by the farm lock)
uint64_t nextOrder = 1;
std::map<uint32_t, std::string> icons;    // icon ID => the icon file, base64
uint32_t nextIcon = 1;

uint32_t num(const std::string& xml, const std::string& tag) { return uint32_t(strtoul(xmlValue(xml, tag).c_str(), nullptr, 10)); }

// Sets <tag> (made just inside <RootXML> when missing).
std::string setTag(std::string xml, const std::string& tag, const std::string& value) {
    size_t end, b = findKey(xml, tag, end);
    std::string elem = "<" + tag + ">" + value + "</" + tag + ">";
    if (b != std::string::npos) return xml.replace(b, end - b, elem);
    size_t root = xml.find('>', xml.find("<RootXML")) + 1;
    return xml.insert(root, elem);
}

std::string eraseTag(std::string xml, const std::string& tag) {
    size_t end, b = findKey(xml, tag, end);
    return b == std::string::npos ? xml : xml.erase(b, end - b);
}

// The text before any child of every element <tag ...> in xml.
std::vector<std::string> texts(const std::string& xml, const std::string& tag) {
    std::vector<std::string> r;
    size_t end;
    for (size_t p = findKey(xml, tag, end); p != std::string::npos; p = findKey(xml, tag, end, p + 1)) {
        size_t gt = xml.find('>', p) + 1;
        r.push_back(xml.substr(gt, xml.find('<', gt) - gt));
    }
    return r;
}

// Gives each site of the item's site list (<Site><SiteNNNN><Site>id</Site>..) that has no node in <PerSiteSett>
// one, made from the template's node of the site an item is made in, as the farm keeps a node per site.
std::string addSiteNodes(std::string xml, uint32_t type) {
    std::string tpl, open = std::string("<Site0001><SiteID>") + kSitePlaceholder + "</SiteID>";
    size_t b = readTemplate("pub", type, tpl) ? tpl.find(open) : std::string::npos;
    if (b == std::string::npos || xml.find("</PerSiteSett>") == std::string::npos) return xml;
    std::string node = tpl.substr(b + 10, tpl.find("</Site0001>", b) - b - 10);
    for (const std::string& site : texts(xml, "Site")) {
        std::vector<std::string> have = texts(xml, "SiteID");
        if (site.empty() || std::find(have.begin(), have.end(), site) != have.end()) continue;
        char name[16];
        snprintf(name, sizeof name, "Site%04u", unsigned(have.size()));
        xml.insert(xml.find("</PerSiteSett>"), std::string("<") + name + ">" + replaceAll(node, kSitePlaceholder, site) + "</" + name + ">");
    }
    return xml;
}

std::map<uint32_t, ListObj>& items() { return farm().lists[kPubTable].objs; }
uint32_t parentOf(const ListObj& o) { return num(o.xml, "ParentID"); }
uint32_t typeOf(const ListObj& o) { return num(o.xml, "Type"); }

bool isFolder(uint32_t id) {
    auto it = items().find(id);
    return id == 0 || (it != items().end() && typeOf(it->second) == kFolder);
}

// Whether item id is `ancestor` or inside it.
bool within(uint32_t id, uint32_t ancestor) {
    for (int steps = 0; id != 0 && items().count(id) && steps < 100000; ++steps, id = parentOf(items()[id]))
        if (id == ancestor) return true;
    return false;
}

// The items of a folder, in their order.
std::vector<ListObj*> children(uint32_t parent) {
    std::vector<ListObj*> r;
    for (auto& e : items())
        if (parentOf(e.second) == parent) r.push_back(&e.second);
    std::stable_sort(r.begin(), r.end(), [](ListObj* a, ListObj* b) { return order[a->id] < order[b->id]; });
    return r;
}

// Puts o after `previous` among the items of its folder: kFirst = first; another item there = after it; else last.
void place(ListObj& o, uint32_t previous) {
    std::vector<ListObj*> sibs = children(parentOf(o));
    sibs.erase(std::remove(sibs.begin(), sibs.end(), &o), sibs.end());
    size_t pos = previous == kFirst ? 0 : sibs.size();
    for (size_t i = 0; i < sibs.size(); ++i)
        if (sibs[i]->id == previous) pos = i + 1;
    sibs.insert(sibs.begin() + pos, &o);
    for (size_t i = 0; i < sibs.size(); ++i) order[sibs[i]->id] = nextOrder++;
}

// Writes into every item the ID of the item before it.
void relink() {
    std::set<uint32_t> folders;
    for (auto& e : items()) folders.insert(parentOf(e.second));
    for (uint32_t f : folders) {
        uint32_t prev = kFirst;
        for (ListObj* o : children(f)) {
            o->xml = setTag(o->xml, "Previous", std::to_string(prev));
            prev = o->id;
        }
    }
}

// The items of a folder and, folder by folder, of the folders in it.
void tree(uint32_t parent, std::vector<ListObj*>& r) {
    for (ListObj* o : children(parent)) {
        r.push_back(o);
        if (typeOf(*o) == kFolder) tree(o->id, r);
    }
}

std::string base64(const std::string& in) {
    static const char* abc = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    std::string r;
    for (size_t i = 0; i < in.size(); i += 3) {
        uint32_t n = (unsigned char)in[i] << 16 | (i + 1 < in.size() ? (unsigned char)in[i + 1] << 8 : 0) | (i + 2 < in.size() ? (unsigned char)in[i + 2] : 0);
        r += abc[n >> 18 & 63];
        r += abc[n >> 12 & 63];
        r += i + 1 < in.size() ? abc[n >> 6 & 63] : '=';
        r += i + 2 < in.size() ? abc[n & 63] : '=';
    }
    return r;
}

}  // namespace

EXPORT int Sett_GetNewPubObj(uint32_t type, const char16_t* name, uint32_t site, char16_t** data) {
    if (data) *data = nullptr;
    std::string tpl;
    if (!readTemplate("pub", type, tpl)) return 0;
    out(data, replaceAll(replaceAll(tpl, kNamePlaceholder, xmlEscape(toUtf8(name))), kSitePlaceholder, std::to_string(site)));
    return 1;
}

// previous in: 4294967295 = first in the folder, an item there = after it, else last; out: the item before it.
EXPORT int Sett_CreatePubObj(uint64_t h, uint32_t type, const char16_t* name, uint32_t parent, uint32_t icon, uint32_t hdIcon,
                             uint32_t site, const char16_t* dataIn, uint32_t* previous, uint32_t* id, char16_t** dataOut, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (dataOut) *dataOut = nullptr;
    if (!F.connected(h, err)) return 0;
    std::string tpl;
    if (!readTemplate("pub", type, tpl)) return fail(err, "Unknown published item type " + std::to_string(type));
    if (!isFolder(parent)) return fail(err, "Folder with ID " + std::to_string(parent) + " was not found");
    ListTable& t = F.lists[kPubTable];
    ListObj& o = t.objs[t.next];
    o.id = t.next++;
    o.site = site;
    o.name = toUtf8(name);
    std::string xml = setTag(setTag(eraseTag(toUtf8(dataIn), "ID"), "Type", std::to_string(type)), "Name", xmlEscape(o.name));
    o.xml = setTag(setTag(setTag(xml, "ParentID", std::to_string(parent)), "IconID", std::to_string(icon)), "HDIconID", std::to_string(hdIcon));
    o.xml = addSiteNodes(o.xml, type);
    place(o, previous ? *previous : 0);
    relink();
    if (previous) *previous = num(o.xml, "Previous");
    if (id) *id = o.id;
    out(dataOut, o.xml);
    return 1;
}

// Removes the item and, for a folder, all that is in it.
EXPORT int Sett_RemovePubObj(uint64_t h, uint32_t id, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    if (!items().count(id)) return fail(err, notFoundError(id));
    std::vector<uint32_t> gone{id};
    for (size_t i = 0; i < gone.size(); ++i)
        for (auto& e : items())
            if (parentOf(e.second) == gone[i]) gone.push_back(e.first);
    for (uint32_t g : gone)
        if (lockedByOther(items()[g], h)) return fail(err, lockedError(items()[g]));
    for (uint32_t g : gone) {
        items().erase(g);
        order.erase(g);
    }
    relink();
    return 1;
}

// type 0: any type.
EXPORT int Sett_GetPubObjByID(uint64_t h, uint32_t id, uint32_t type, uint32_t /*site*/, int lock, char16_t** data, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (data) *data = nullptr;
    if (!F.connected(h, err)) return 0;
    auto it = items().find(id);
    if (it == items().end()) return fail(err, notFoundError(id));
    if (type && typeOf(it->second) != type) return fail(err, "Object with ID " + std::to_string(id) + " is not of the requested type");
    ListObj& o = it->second;
    if (lock && lockedByOther(o, h)) return fail(err, lockedError(o));
    if (lock) o.lock = h;
    out(data, o.xml);
    return 1;
}

// parent 4294967295: the whole tree; name "": any name; type 0: any type.
// <RootXML><PubObj0001><ID/>..the item's keys..</PubObj0001>..</RootXML>
EXPORT int Sett_GetListOfPubObj(uint64_t h, uint32_t parent, const char16_t* name, uint32_t type, uint32_t /*site*/, int lock,
                                char16_t** data, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (data) *data = nullptr;
    if (!F.connected(h, err)) return 0;
    std::vector<ListObj*> all, found;
    if (parent == kFirst) tree(0, all); else all = children(parent);
    std::string n = toUtf8(name);
    for (ListObj* o : all)
        if ((n.empty() || ieq(o->name, n)) && (!type || typeOf(*o) == type)) found.push_back(o);
    for (ListObj* o : found)
        if (lock && lockedByOther(*o, h)) return fail(err, lockedError(*o));
    std::string s = "<RootXML>";
    char key[16];
    for (size_t i = 0; i < found.size(); ++i) {
        if (lock) found[i]->lock = h;
        const std::string& x = found[i]->xml;
        size_t b = x.find('>', x.find("<RootXML")) + 1, e = x.rfind("</RootXML>");
        snprintf(key, sizeof key, "PubObj%04u", unsigned(i + 1));
        s += std::string("<") + key + "><ID>" + std::to_string(found[i]->id) + "</ID>" + x.substr(b, e - b) + "</" + key + ">";
    }
    out(data, s + "</RootXML>");
    return 1;
}

// Saves the item and releases its lock. A new ParentID moves it to the end of that folder; a new Previous
// moves it after that item (4294967295: first).
EXPORT int Sett_SetPubObj(uint64_t h, uint32_t id, uint32_t type, const char16_t* name, uint32_t icon, uint32_t hdIcon,
                          const char16_t* data, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    auto it = items().find(id);
    if (it == items().end()) return fail(err, notFoundError(id));
    ListObj& o = it->second;
    if (lockedByOther(o, h)) return fail(err, lockedError(o));
    std::string xml = eraseTag(toUtf8(data), "ID");
    uint32_t parent = num(xml, "ParentID"), oldParent = parentOf(o), prev = num(xml, "Previous");
    bool moved = parent != oldParent, reordered = prev != num(o.xml, "Previous");
    if (moved && !isFolder(parent)) return fail(err, "Folder with ID " + std::to_string(parent) + " was not found");
    if (moved && within(parent, id)) return fail(err, o.name + " cannot be moved into itself");
    o.xml = addSiteNodes(setTag(setTag(setTag(xml, "Type", std::to_string(type)), "IconID", std::to_string(icon)), "HDIconID", std::to_string(hdIcon)), type);
    std::string newName = toUtf8(name);
    if (!newName.empty()) o.name = newName;
    o.lock = 0;
    if (moved || reordered) place(o, moved ? 0 : prev);
    relink();
    return 1;
}

// Keeps the file as the icon (standard and HD alike); the index is not used.
EXPORT int Sett_CreateIcon(uint64_t h, const char16_t* path, uint32_t /*index*/, uint32_t* iconId, uint32_t* hdIconId, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (!F.connected(h, err)) return 0;
    std::string file = toUtf8(path), bytes;
    if (!readFile(file, bytes)) return fail(err, "Cannot read " + file);
    icons[nextIcon] = base64(bytes);
    if (iconId) *iconId = nextIcon;
    if (hdIconId) *hdIconId = nextIcon;
    ++nextIcon;
    return 1;
}

// The icon, base64-encoded.
EXPORT int Sett_GetIcon(uint64_t h, uint32_t id, char16_t** data, char16_t** err) {
    Farm& F = farm();
    auto l = F.lock();
    if (data) *data = nullptr;
    if (!F.connected(h, err)) return 0;
    auto it = icons.find(id);
    if (it == icons.end()) return fail(err, "Icon with ID " + std::to_string(id) + " was not found");
    out(data, it->second);
    return 1;
}
