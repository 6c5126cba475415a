// Stand-in for the Zotero desktop program's JavaScript API: the calls the helper's scripts make, over a small in-memory library.
var __lib = { items: {}, nextID: 1, collections: {}, nextColl: 1, selectedIDs: [], selectedCollection: null,
    selectedTab: "zotero-pane", readers: [], nextTab: 1, opened: [], alerts: [], cacheDir: "" };

function __randomString(n) {
    let chars = "23456789ABCDEFGHIJKLMNPQRSTUVWXYZ", s = "";
    for (let i = 0; i < n; i++) s += chars[Math.floor(Math.random() * chars.length)];
    return s;
}

class ZItem {
    constructor(data) {
        this.id = __lib.nextID++;
        this.key = data.key || __randomString(8);
        this.libraryID = 1;
        this.library = { groupID: null, isGroup: false };
        this.itemType = data.itemType || "journalArticle";
        this._fields = Object.assign({}, data.fields || {});
        this._creators = data.creators || [];
        this.parentID = data.parentID || null;
        this.collections = [];
        this.deleted = false;
        this.annotationType = data.annotationType;
        this.annotationText = data.annotationText;
        this.annotationComment = data.annotationComment;
        this.annotationPosition = data.annotationPosition;
        __lib.items[this.id] = this;
    }
    get parentItem() { return this.parentID ? __lib.items[this.parentID] : false; }
    get firstCreator() {
        let c = this._creators;
        if (c.length == 0) return "";
        if (c.length == 1) return c[0].lastName;
        if (c.length == 2) return c[0].lastName + " and " + c[1].lastName;
        return c[0].lastName + " et al.";
    }
    getField(name) { return this._fields[name] ?? ""; }
    setField(name, value) { this._fields[name] = value; }
    async saveTx() { return true; }
    isRegularItem() { return ["attachment", "annotation", "note"].indexOf(this.itemType) < 0; }
    isAnnotation() { return this.itemType == "annotation"; }
    getCollections() { return this.collections.slice(); }
    removeFromCollection(id) { this.collections = this.collections.filter(x => x != id); }
    async getBestAttachment() {
        return Object.values(__lib.items).find(i => i.parentID == this.id && i.itemType == "attachment") || false;
    }
}

class ZCollection {
    constructor() { this.id = null; this.key = __randomString(8); this.name = ""; this.deleted = false; this.libraryID = 1; }
    async saveTx() {
        if (!this.id) { this.id = __lib.nextColl++; __lib.collections[this.id] = this; }
        return this.id;
    }
    getChildItems() { return Object.values(__lib.items).filter(i => !i.deleted && i.collections.includes(this.id)); }
    async addItems(ids) {
        for (let id of ids) {
            let item = __lib.items[id];
            if (item && !item.collections.includes(this.id)) item.collections.push(this.id);
        }
    }
}

function __year(item) { return (Zotero.Date.strToDate(item.getField("date")).year) || "n.d."; }

function __creatorsShort(item) {
    let c = item._creators;
    if (c.length == 0) return item.getField("title");
    if (c.length == 1) return c[0].lastName;
    if (c.length == 2) return c[0].lastName + " & " + c[1].lastName;
    return c[0].lastName + " et al.";
}

class ZCiteProc {
    constructor() { this.ids = []; }
    updateItems(ids) { this.ids = ids.slice(); }
    previewCitationCluster(citation, pre, post, format) {
        return "(" + citation.citationItems.map(ci => {
            let item = Zotero.Items.get(ci.id);
            return __creatorsShort(item) + ", " + __year(item);
        }).join("; ") + ")";
    }
    makeBibliography() {
        let entries = this.ids.map(id => Zotero.Items.get(id)).map(item => {
            let names = item._creators.map(c => c.lastName + ", " + (c.firstName || "").substring(0, 1) + ".").join(", ");
            return names + " (" + __year(item) + "). " + item.getField("title") + ". " + item.getField("publicationTitle") + ".\n";
        });
        return [{ bibstart: "", bibend: "" }, entries];
    }
}

function __itemByURI(uri) {
    let m = /\/items\/([A-Z0-9]+)$/.exec(uri || "");
    return m ? (Object.values(__lib.items).find(i => i.key == m[1] && !i.deleted) || false) : false;
}

function __tab(id) { return __lib.readers.find(r => r.tabID == id); }

var Zotero = {
    version: "7.0.11",
    randomString: __randomString,
    Items: {
        get: (ids) => Array.isArray(ids) ? ids.map(id => __lib.items[id]).filter(x => x) : (__lib.items[ids] || false),
        getByLibraryAndKey: (libraryID, key) => Object.values(__lib.items).find(i => i.key == key) || false
    },
    Libraries: { userLibraryID: 1, userLibrary: { libraryTypeID: 1 } },
    URI: {
        getItemURI: (item) => "http://zotero.org/users/local/standin/items/" + item.key,
        getURIItemID: (uri) => { let i = __itemByURI(uri); return i ? i.id : false; },
        getURIItem: async (uri) => __itemByURI(uri)
    },
    Styles: {
        get: (id) => /^http:\/\/www\.zotero\.org\/styles\//.test(id || "")
            ? { styleID: id, locale: "en-US", getCiteProc: (locale, format) => new ZCiteProc() } : false
    },
    Utilities: {
        itemToCSLJSON: (item) => ({
            type: "article-journal",
            title: item.getField("title"),
            "container-title": item.getField("publicationTitle"),
            DOI: item.getField("DOI"),
            ISSN: item.getField("ISSN"),
            page: item.getField("pages"),
            volume: item.getField("volume"),
            author: item._creators.map(c => ({ family: c.lastName, given: c.firstName })),
            issued: { "date-parts": [[Number(__year(item)) || __year(item)]] }
        })
    },
    Date: { strToDate: (s) => { let m = /\d{4}/.exec(s || ""); return { year: m ? m[0] : undefined }; } },
    Search: class {
        constructor() { this.conditions = []; this.libraryID = 1; }
        addCondition(field, op, value) { this.conditions.push({ field, op, value }); }
        async search() {
            let tests = this.conditions.filter(c => c.op);
            return Object.values(__lib.items).filter(i => i.isRegularItem() && !i.deleted && tests.some(c =>
                c.op == "is" ? i.getField(c.field) == c.value
                    : i.getField(c.field).toLowerCase().includes(String(c.value).toLowerCase()))).map(i => i.id);
        }
    },
    Translate: {
        Import: class {
            setString(s) { this.text = s; }
            setTranslator(id) {
                if (id != "bc03b4fe-436d-4a1f-ba59-de4d2d7a63f7") throw new Error("unknown translator " + id);
            }
            async translate(options) {
                return JSON.parse(this.text).map(csl => {
                    let year = csl.issued && csl.issued["date-parts"] ? String(csl.issued["date-parts"][0][0]) : "";
                    let item = new ZItem({
                        fields: { title: csl.title || "", DOI: csl.DOI || "", publicationTitle: csl["container-title"] || "", date: year },
                        creators: (csl.author || []).map(a => ({ lastName: a.family || a.literal || "", firstName: a.given || "" }))
                    });
                    for (let c of (options && options.collections) || []) item.collections.push(c);
                    return item;
                });
            }
        }
    },
    Collection: ZCollection,
    Collections: {
        get: (id) => __lib.collections[id] || false,
        getAllIDs: async (libraryID) => Object.keys(__lib.collections).map(Number)
    },
    DB: { executeTransaction: async (fn) => await fn() },
    Annotations: { getCacheImagePath: (ann) => __lib.cacheDir + ann.key + ".png" },
    Reader: {
        get _readers() { return __lib.readers; },
        getByTabID: (id) => __tab(id),
        open: (itemID, location, options) => {
            let item = __lib.items[itemID];
            let reader = {
                tabID: "tab-" + __lib.nextTab++, itemID: itemID, _item: item,
                _title: item.parentItem ? item.parentItem.getField("title") : item.getField("title"),
                _internalReader: { _primaryView: { _annotationPopup: null, _selectedAnnotationIDs: [] } }
            };
            __lib.readers.push(reader);
            __lib.opened.push({ itemID: itemID, options: options || null });
            if (!(options && options.openInWindow)) __lib.selectedTab = reader.tabID;
            return reader;
        }
    },
    getMainWindow: () => ({
        Zotero_Tabs: {
            get _selectedID() { return __lib.selectedTab; },
            get selectedID() { return __lib.selectedTab; },
            _getTab: (id) => ({ tab: { data: { itemID: __tab(id) && __tab(id).itemID, secondViewState: null } } })
        },
        alert: (msg) => __lib.alerts.push(msg)
    }),
    getActiveZoteroPane: () => ({
        getSelectedItems: () => __lib.selectedIDs.map(id => __lib.items[id]),
        getSelectedCollection: () => __lib.collections[__lib.selectedCollection] || null,
        selectItem: (id) => { __lib.selectedTab = "zotero-pane"; __lib.selectedIDs = [id]; }
    }),
    Integration: {
        execCommand: async (agent, command, docId) => __integration(agent, command)
    }
};

// Citation text of one ZOTERO_ITEM field's JSON, as a refresh writes it.
function __citeField(json) {
    let citation = JSON.parse(json);
    if (citation.properties && citation.properties.custom) return citation.properties.custom;
    let items = citation.citationItems.map(ci => (ci.uris || []).map(__itemByURI).find(x => x)).filter(x => x);
    return new ZCiteProc().previewCitationCluster({ citationItems: items.map(i => ({ id: i.id })) });
}

// Bibliography text (entries one to a paragraph) for the items behind the given URIs.
function __bibliography(urisJson) {
    let ids = [...new Set(JSON.parse(urisJson).map(__itemByURI).filter(x => x).map(i => i.id))];
    let csl = new ZCiteProc();
    csl.updateItems(ids);
    return csl.makeBibliography()[1].map(e => e.trim()).join("\r");
}

// The small library the stand-in starts with.
(function () {
    let darwin = new ZItem({ fields: { title: "On the Origin of Species", date: "1882", DOI: "10.1000/origin.1882", publicationTitle: "Nature", ISSN: "0028-0836", citationKey: "darwin1882" },
        creators: [{ lastName: "Darwin", firstName: "Charles" }] });
    new ZItem({ fields: { title: "Deep learning", date: "2015-05-28", DOI: "10.1038/nature14539", publicationTitle: "Nature", ISSN: "0028-0836", pages: "436-444", citationKey: "lecun2015" },
        creators: [{ lastName: "LeCun", firstName: "Yann" }, { lastName: "Bengio", firstName: "Yoshua" }, { lastName: "Hinton", firstName: "Geoffrey" }] });
    new ZItem({ fields: { title: "知识图谱研究综述", date: "2020", publicationTitle: "计算机学报", ISSN: "0254-4164", citationKey: "zhang2020" },
        creators: [{ lastName: "张", firstName: "三" }, { lastName: "李", firstName: "四" }] });
    let pdf = new ZItem({ itemType: "attachment", parentID: darwin.id, fields: { title: "Full Text PDF" } });
    new ZItem({ itemType: "annotation", parentID: pdf.id, annotationType: "highlight", annotationText: "Natural  selection acts slowly",
        annotationComment: "key idea", annotationPosition: JSON.stringify({ pageIndex: 2 }) });
    new ZItem({ itemType: "annotation", parentID: pdf.id, annotationType: "image", annotationText: "", annotationComment: "figure 1",
        annotationPosition: JSON.stringify({ pageIndex: 4 }) });
    let coll = new ZCollection();
    coll.name = "Evolution";
    coll.saveTx();
    darwin.collections.push(coll.id);
    __lib.selectedIDs = [darwin.id];
})();
