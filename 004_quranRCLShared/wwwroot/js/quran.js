// Browser side of quranRCL: the BL_* functions the components call through IJSRuntime, and the
// callbacks into QuranApp's [JSInvokable] methods. The page scrolls as a whole (window), pages
// are the ".page" elements with id "p_<num>", words carry the classes wid_<wordId>,
// aid_<ayaId>, and the aya-number tokens an_<ayaNum> and atid_<ayaTxtId>.

var dotNetListPageHelper = null;
// The window of pages the last jump asked for (startVal..endVal, both inclusive) and the jump
// that waits for its pages: { pageNum, selector, elementClass, classToApply }.
var gotoStartVal = 0;
var gotoEndVal = 0;
var gotoPagesCount = 0;
var pendingGoto = null;
// No position is reported before the first jump has shown the stored or requested one.
var positionShown = false;
// CSS variable waiting for its page to render: { name, pageNum }.
var pendingPageHeight = null;
// Highlights still wanted, by class applied: toHighlight -> "aid_12". Pages rendered later get
// them too.
var appliedHighlights = {};
var lastReported = { wordID: -1, pageNum: -1 };
var scrollTimer = null;
var selectedWordEl = null;
var autoScroll = { speed: 0, frame: 0, last: 0, rest: 0, paused: false };

function callDotNet(method, ...args) {
    if (dotNetListPageHelper == null) return;
    dotNetListPageHelper.invokeMethodAsync(method, ...args).catch(function (e) { console.error(method, e); });
}

function logToDotNet(message) {
    callDotNet("LogFromJS", message);
}

function classNumber(el, prefix) {
    var m = (" " + el.className + " ").match(new RegExp(" " + prefix + "(-?\\d+) "));
    return m ? parseInt(m[1]) : 0;
}

function pageNumOf(el) {
    var page = el.closest(".page");
    return page ? parseInt(page.id.substring(2)) : 0;
}

// A page counts as rendered when its words are in; page 1 is the cover and never gets words.
function isPageRendered(pageNum) {
    var page = document.getElementById("p_" + pageNum);
    if (page == null) return false;
    return page.querySelector(".emptyPage") == null;
}

// ---- page content ----

// Same divs as QuranPageExtensions.getQuranPageWordsBlazorContent, from the records of
// getQuranPageWordsArrayContent: word id, aya id, sura number, CSS classes, text.
function BL_getWordsFromApiHtmlPage(content, pageNum) {
    var html = "";
    (content || "").split("\n").forEach(function (line) {
        line = line.replace("\r", "");
        if (line == "") return;
        var fields = line.split("‖");
        html += "<div class=\"" + fields[3] + "\">" + fields[4] + "</div>";
    });
    return html;
}

// ---- callbacks into QuranApp ----

function BL_initdotNetListPageHelperObj(ref) {
    dotNetListPageHelper = ref;
}

// The aya-number token of the aya a word belongs to: { ayaNum, ayaTxtId }. When that token is
// on a page not loaded yet, the token before the word gives the numbers of the previous aya.
function ayaNumbersOf(wordEl) {
    var ayaId = classNumber(wordEl, "aid_");
    var token = document.querySelector(".aya.aid_" + ayaId);
    if (token != null) return { ayaNum: classNumber(token, "an_"), ayaTxtId: classNumber(token, "atid_") };
    var before = null;
    document.querySelectorAll(".page .aya").forEach(function (t) {
        if (t.compareDocumentPosition(wordEl) & Node.DOCUMENT_POSITION_FOLLOWING) before = t;
    });
    if (before == null) return { ayaNum: 0, ayaTxtId: 0 };
    return { ayaNum: classNumber(before, "an_") + 1, ayaTxtId: classNumber(before, "atid_") + 1 };
}

// The first word whose box reaches more than a pixel below the top of the window, with its
// page: a word scrolled to the top may sit a fraction of a pixel lower, and the line above it is
// not seen. An unloaded page or the cover in view gives word 0.
function firstVisibleWord() {
    var pages = document.querySelectorAll("#content .page");
    // Pages are stacked in order: find the first one whose bottom is more than a pixel below the top edge.
    var lo = 0, hi = pages.length - 1, first = -1;
    while (lo <= hi) {
        var mid = (lo + hi) >> 1;
        if (pages[mid].getBoundingClientRect().bottom > 1) { first = mid; hi = mid - 1; } else lo = mid + 1;
    }
    if (first < 0) return null;
    for (var i = first; i < pages.length; i++) {
        var pageNum = parseInt(pages[i].id.substring(2));
        if (!isPageRendered(pageNum) || pageNum <= 1) return { el: null, wordID: 0, pageNum: pageNum };
        var words = pages[i].querySelectorAll(".word[class*='wid_']");
        for (var j = 0; j < words.length; j++) {
            if (words[j].getBoundingClientRect().bottom > 1) return { el: words[j], wordID: classNumber(words[j], "wid_"), pageNum: pageNum };
        }
    }
    return null;
}

// Reports the first visible word when it changes, and asks for more pages when the reader
// reaches a page not loaded yet or nears the first or last page of the loaded window.
function reportScroll() {
    scrollTimer = null;
    if (pendingGoto != null || !positionShown) return;
    var first = firstVisibleWord();
    if (first == null || (first.wordID == lastReported.wordID && first.pageNum == lastReported.pageNum)) return;
    var pageChanged = first.pageNum != lastReported.pageNum;
    var goingUp = first.pageNum < lastReported.pageNum;
    lastReported = { wordID: first.wordID, pageNum: first.pageNum };
    // The aya before the first visible word (or the word after a sura title): its own aya's
    // number token minus one.
    var ayaTxtId = 0;
    var wordEl = first.el;
    while (wordEl != null && !wordEl.matches("[class*='aid_']")) wordEl = wordEl.nextElementSibling;
    if (wordEl != null) ayaTxtId = ayaNumbersOf(wordEl).ayaTxtId - 1;
    callDotNet("setFirstVisibleWord", first.wordID, first.pageNum, ayaTxtId < 0 ? 0 : ayaTxtId, Math.round(window.scrollY));
    if (!pageChanged) return;
    if (!isPageRendered(first.pageNum)) {
        callDotNet("loadPagesAround", first.pageNum, goingUp);
    } else if (first.pageNum >= gotoEndVal - 1 && first.pageNum <= gotoEndVal && gotoEndVal < gotoPagesCount) {
        callDotNet("loadNextPage");
        gotoEndVal++;
        gotoStartVal++;
    } else if (first.pageNum <= gotoStartVal + 1 && first.pageNum >= gotoStartVal && gotoStartVal > 1) {
        callDotNet("loadPreviousPage");
        gotoStartVal--;
        gotoEndVal--;
    }
}

function scheduleReport() {
    if (scrollTimer == null) scrollTimer = setTimeout(reportScroll, 100);
}

window.addEventListener("scroll", scheduleReport);

// ---- jumps and highlights ----

function BL_setGotoParam(pageNum, startVal, endVal, pagesCount, elementToGetPositionFocus, elementToGetNewClass, classToApply) {
    gotoStartVal = startVal;
    gotoEndVal = endVal;
    gotoPagesCount = pagesCount;
    pendingGoto = { pageNum: pageNum, selector: elementToGetPositionFocus, elementClass: elementToGetNewClass, classToApply: classToApply };
    BL_ListPagesHasRendered();
}

// Finishes the waiting jump once the pages of its window are in: scrolls the target (or its page
// when the target is not there) to the top and applies the highlight class. Then gives the
// words rendered since the highlights and marks they should have.
function BL_ListPagesHasRendered() {
    if (pendingGoto != null && gotoWindowRendered()) {
        var g = pendingGoto;
        pendingGoto = null;
        positionShown = true;
        var target = document.querySelector(g.selector) || document.getElementById("p_" + g.pageNum);
        if (target != null) target.scrollIntoView({ block: "start" });
        if (g.elementClass != "" && g.classToApply != "") {
            var previous = appliedHighlights[g.classToApply];
            if (previous != null && g.classToApply != "currentAudioAya") BL_removeElementStyleByClass(previous, g.classToApply);
            appliedHighlights[g.classToApply] = g.elementClass;
        }
        lastReported = { wordID: -1, pageNum: lastReported.pageNum };
        scheduleReport();
    }
    for (var cls in appliedHighlights) {
        document.querySelectorAll("." + appliedHighlights[cls]).forEach(function (el) { el.classList.add(cls); });
    }
    applyMarks();
    applyPendingPageHeight();
}

function gotoWindowRendered() {
    // With fewer pages than the window, the window reaches before page 1 and after the last.
    for (var p = Math.max(gotoStartVal, 1); p <= Math.min(gotoEndVal, gotoPagesCount); p++) {
        if (!isPageRendered(p)) return false;
    }
    return true;
}

function BL_removeElementStyleByClass(elementClass, cssClass) {
    document.querySelectorAll("." + elementClass).forEach(function (el) { el.classList.remove(cssClass); });
    if (appliedHighlights[cssClass] == elementClass) delete appliedHighlights[cssClass];
}

// Pages are rendered by Blazor after the calls above: each change of the page list is checked
// for a waiting jump, a waiting page height and the first visible word.
var renderCheckQueued = false;
new MutationObserver(function () {
    if (renderCheckQueued) return;
    renderCheckQueued = true;
    requestAnimationFrame(function () {
        renderCheckQueued = false;
        BL_ListPagesHasRendered();
        scheduleReport();
    });
}).observe(document.documentElement, { childList: true, subtree: true });

// ---- CSS variables ----

function BL_setCssGlobalVariable(name, value) {
    document.documentElement.style.setProperty(name, value);
}

// Sets the variable to the height of a page of text, once that page is rendered; page 1 is the
// cover, so page 2 is measured instead. Pages still loading take that height.
function BL_setCssPageHeightToGlobalVariable(name, pageNum) {
    pendingPageHeight = { name: name, pageNum: pageNum <= 1 ? 2 : pageNum };
    applyPendingPageHeight();
}

function applyPendingPageHeight() {
    if (pendingPageHeight == null || !isPageRendered(pendingPageHeight.pageNum)) return;
    var page = document.getElementById("p_" + pendingPageHeight.pageNum);
    BL_setCssGlobalVariable(pendingPageHeight.name, page.getBoundingClientRect().height + "px");
    pendingPageHeight = null;
}

// ---- marks ----

// Marks to show, by word id; words rendered later get theirs too.
var marksByWord = {};

// marks: "wordId;title,wordId;title" for the loaded pages; replaces the marks shown.
function BL_setMarks(marks) {
    marksByWord = {};
    document.querySelectorAll(".quranMark").forEach(function (el) {
        el.classList.remove("quranMark");
        el.removeAttribute("data-mark");
    });
    marks.split(",").forEach(function (mark) {
        var parts = mark.split(";");
        BL_updateMark(parts[0], parts[1]);
    });
}

function BL_updateMark(wordId, title) {
    marksByWord[wordId] = title;
    applyMarks();
}

function applyMarks() {
    for (var wordId in marksByWord) {
        document.querySelectorAll(".wid_" + wordId + ":not(.suraTitle)").forEach(function (el) {
            el.classList.add("quranMark");
            el.setAttribute("data-mark", marksByWord[wordId]);
        });
    }
}

// ---- top bar and menus ----

function showElements(selector, show) {
    document.querySelectorAll(selector).forEach(function (el) {
        el.classList.toggle("displayNone", !show);
        el.classList.toggle("displayBlock", show);
    });
}

function BL_ShowTopViewAdditionnalData() {
    showElements(".topViewAdditionnalData", true);
}

function BL_HideTopViewAdditionnalData() {
    showElements(".topViewAdditionnalData", false);
}

function BL_SetTopViewAdditionnalData(hizb, partText, partFraction, sura) {
    document.querySelectorAll(".topView-sura").forEach(function (el) { el.textContent = sura; });
    document.querySelectorAll(".topView-hizb").forEach(function (el) { el.textContent = hizb; });
    document.querySelectorAll(".topView-part").forEach(function (el) { el.textContent = partText; el.title = partFraction; });
}

// The auto-scroll menu takes the place of the bottom menu while it is on.
function BL_showBottomMenu() {
    showElements(".bottomMenu, .reading-autoscroll-menu", true);
}

function BL_hideBottomMenu() {
    showElements(".bottomMenu", false);
}

function BL_hideScrollMenu() {
    showElements(".reading-autoscroll-menu", false);
}

// ---- reading auto-scroll ----

// speed 1..120 moves the page down by speed * 2 pixels a second; 0 stops it. A speed change
// ("up", "down") while paused keeps the new speed and leaves the page still until "play".
function BL_updateReadingSpeed(speed, state) {
    if (state != "up" && state != "down") autoScroll.paused = state == "pause";
    autoScroll.speed = speed;
    cancelAnimationFrame(autoScroll.frame);
    if (speed <= 0 || autoScroll.paused) return;
    autoScroll.last = 0;
    autoScroll.frame = requestAnimationFrame(autoScrollStep);
}

function autoScrollStep(time) {
    if (autoScroll.last != 0) {
        autoScroll.rest += (time - autoScroll.last) * autoScroll.speed * 2 / 1000;
        var step = Math.floor(autoScroll.rest);
        if (step > 0) {
            window.scrollBy(0, step);
            autoScroll.rest -= step;
        }
    }
    autoScroll.last = time;
    autoScroll.frame = requestAnimationFrame(autoScrollStep);
}

// ---- word selection and copy ----

function wordsPreviewFrom(wordEl, count) {
    var words = [];
    var all = document.querySelectorAll(".page .word[class*='aid_']:not(.aya):not(.tomon):not(.sajda)");
    var started = false;
    for (var i = 0; i < all.length && words.length < count; i++) {
        if (all[i] == wordEl || (!started && (wordEl.compareDocumentPosition(all[i]) & Node.DOCUMENT_POSITION_FOLLOWING))) started = true;
        if (started) words.push(all[i].textContent);
    }
    return words.join(" ");
}

// A tap on a word selects it and reports it; a tap on the selected word unselects it.
document.addEventListener("click", function (e) {
    var wordEl = e.target.closest(".page .word[class*='aid_']");
    if (wordEl == null || !window.getSelection().isCollapsed) return;
    if (selectedWordEl != null) selectedWordEl.classList.remove("selectedWord");
    if (wordEl == selectedWordEl) {
        selectedWordEl = null;
        callDotNet("setSelectedWord", 0, 0, 0, 0, "");
        return;
    }
    selectedWordEl = wordEl;
    wordEl.classList.add("selectedWord");
    var aya = ayaNumbersOf(wordEl);
    callDotNet("setSelectedWord", classNumber(wordEl, "wid_"), aya.ayaNum, aya.ayaTxtId, pageNumOf(wordEl), wordsPreviewFrom(wordEl, 5));
});

// Toggles the selection handles: while on, the words can be selected as text.
function BL_initSelectors() {
    document.body.classList.toggle("selectorsOn");
    window.getSelection().removeAllRanges();
}

// The copy button copies the words of the text selection, or else the selected word.
document.addEventListener("click", function (e) {
    if (e.target.closest("#copyButton") == null) return;
    var text = "";
    var selection = window.getSelection();
    if (!selection.isCollapsed) {
        // The words are divs, so the selected text has line breaks between them.
        text = selection.toString().trim().split(/\s+/).join(" ");
    } else if (selectedWordEl != null) {
        text = selectedWordEl.textContent;
    }
    if (text == "") return;
    navigator.clipboard.writeText(text);
    logToDotNet("copied " + text.length + " characters");
});
