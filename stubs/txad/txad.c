/* Stand-in for the VelneDor ad SDK's native iOS library (lib__Internal), written from the iOS layer's calls. */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* The same numbers as stubs/VelneDor/Enums.cs. */
enum { NET_UNKNOWN = 0, NET_PANGLE = 1, NET_GDT = 2, NET_KUAISHOU = 3, NET_MINTEGRAL = 4, NET_ADMOB = 5, NET_SIGMOB = 6 };
enum { AD_BANNER = 1, AD_INTERSTITIAL = 2, AD_REWARDED = 3, AD_SPLASH = 4, AD_MIX_VIEW = 5, AD_MIX_FULL = 6 };
enum { DOWNLOAD_GDT = 1, DOWNLOAD_KUAISHOU = 2 };  /* DownloadNetwork: never passed to native on iOS */
enum { POS_TOP = 1, POS_BOTTOM = 2, POS_TOP_LEFT = 3, POS_TOP_RIGHT = 4, POS_BOTTOM_LEFT = 5, POS_BOTTOM_RIGHT = 6, POS_CENTER = 7 };
enum { SIZE_320X50 = 1, SIZE_320X100 = 2, SIZE_300X250 = 3, SIZE_728X90 = 4 };
enum { SPLASH_PORTRAIT = 1, SPLASH_LANDSCAPE = 2 };  /* SplashOrientation: never passed to native on iOS */

#define NO_FILL_CODE 204
#define NO_FILL_MESSAGE "no fill: the line item filter refused every line item"

/* Kinds of the heap objects that TXADRelease frees; the built-in data has kind 0 and is never freed. */
enum { KIND_STATIC = 0, KIND_AD, KIND_SEGMENT, KIND_LAYOUT, KIND_CONFIGS };

static void logcall(const char *fn, const char *fmt, ...)
{
    va_list ap;
    if (getenv("TXAD_STUB_LOG") == NULL)
        return;
    fprintf(stderr, "%s(", fn);
    va_start(ap, fmt);
    vfprintf(stderr, fmt, ap);
    va_end(ap);
    fputs(")\n", stderr);
}
#define LOG(...) logcall(__func__, __VA_ARGS__)

static const char *S(const char *s) { return s ? s : "(null)"; }

/* Returned strings are heap copies: the .NET marshaller frees them. */
static char *heap_copy(const char *s)
{
    char *copy;
    if (s == NULL)
        return NULL;
    copy = malloc(strlen(s) + 1);
    if (copy)
        strcpy(copy, s);
    return copy;
}

typedef struct { int cache_count, parallel_count, min_error, max_error, min_freeze, max_freeze; float delay_factor; } AutoLoadConfig;
typedef struct { int id, parallel_count, cache_first; AutoLoadConfig *auto_load; } LoadMode;
typedef struct { int kind; char *id; int priority; char *channel; char *condition; } Segment;
typedef struct { char *type; int amount; } RewardItem;
typedef struct { int network; float ecpm; char *ad_unit_id; } SecondaryLineItem;
typedef struct AdUnit AdUnit;
typedef struct {
    char *name; int network; float ecpm; int priority, request_timeout, header_bidding, header_bidding_timeout;
    char *server_extras, *network_ad_unit_id; AdUnit *ad_unit; SecondaryLineItem *secondary; char *tid, *mediation_version;
} LineItem;
typedef struct { int count; LineItem *items[4]; } LineItemArray;
struct AdUnit {
    char *name, *id; int ad_type; LoadMode *load_mode; int banner_size, refresh_interval;
    RewardItem *reward; Segment *segment; LineItemArray line_items;
};
typedef struct { int kind; char *name; } Layout;
typedef struct { int kind; int count; char **items; } Configs;

/* The built-in configuration: one ad unit per ad type, each with a waterfall of two line items. */
static AutoLoadConfig auto_load = { 2, 2, 5, 60, 10, 300, 1.5f };
static LoadMode load_modes[4] = {
    { 1, 1, 0, NULL }, { 2, 3, 0, NULL }, { 3, 1, 1, NULL }, { 4, 2, 1, &auto_load }
};
static Segment segment = { KIND_STATIC, "seg-1001", 1, "appstore", "country == CN" };
static RewardItem coin = { "coin", 10 }, gem = { "gem", 5 };
static SecondaryLineItem runner_up = { NET_SIGMOB, 3.5f, "sigmob-7701" };
static AdUnit units[4];
static LineItem items[8] = {
    { "inter_pangle_a", NET_PANGLE, 12.5f, 1, 5000, 0, 0, "{\"slot\":\"inter\",\"floor\":\"10\"}", "pangle-inter-9001", &units[0], NULL, "tid-inter-a", "3.2.0" },
    { "inter_gdt_b", NET_GDT, 8.0f, 2, 4000, 1, 1500, "{\"slot\":\"inter\",\"floor\":\"6\"}", "gdt-inter-9002", &units[0], &runner_up, "tid-inter-b", "3.2.0" },
    { "reward_mintegral_b", NET_MINTEGRAL, 15.0f, 2, 6000, 1, 2000, "{\"slot\":\"reward\",\"floor\":\"12\"}", "mtg-reward-9102", &units[1], &runner_up, "tid-reward-b", "3.2.0" },
    { "reward_kuaishou_a", NET_KUAISHOU, 20.0f, 1, 6000, 0, 0, "{\"slot\":\"reward\",\"floor\":\"18\"}", "ks-reward-9101", &units[1], NULL, "tid-reward-a", "3.2.0" },
    { "mixview_admob_a", NET_ADMOB, 3.0f, 1, 3000, 0, 0, "{\"slot\":\"mixview\",\"floor\":\"2\"}", "admob-mixview-9201", &units[2], NULL, "tid-mixview-a", "3.2.0" },
    { "mixview_pangle_b", NET_PANGLE, 2.0f, 2, 3000, 0, 0, "{\"slot\":\"mixview\",\"floor\":\"1\"}", "pangle-mixview-9202", &units[2], NULL, "tid-mixview-b", "3.2.0" },
    { "mixfull_gdt_a", NET_GDT, 9.0f, 1, 5000, 0, 0, "{\"slot\":\"mixfull\",\"floor\":\"8\"}", "gdt-mixfull-9301", &units[3], NULL, "tid-mixfull-a", "3.2.0" },
    { "mixfull_sigmob_b", NET_SIGMOB, 7.0f, 2, 5000, 0, 0, "{\"slot\":\"mixfull\",\"floor\":\"5\"}", "sigmob-mixfull-9302", &units[3], NULL, "tid-mixfull-b", "3.2.0" },
};
static AdUnit units[4] = {
    { "interstitial_main", "unit-inter-01", AD_INTERSTITIAL, &load_modes[0], 0, 0, NULL, &segment, { 2, { &items[0], &items[1] } } },
    { "rewarded_main", "unit-reward-01", AD_REWARDED, &load_modes[3], 0, 0, &coin, &segment, { 2, { &items[2], &items[3] } } },
    { "mixview_main", "unit-mixview-01", AD_MIX_VIEW, &load_modes[1], SIZE_320X50, 30, NULL, &segment, { 2, { &items[4], &items[5] } } },
    { "mixfull_main", "unit-mixfull-01", AD_MIX_FULL, &load_modes[2], 0, 0, &gem, &segment, { 2, { &items[6], &items[7] } } },
};

/* Global settings. */
static char *app_id, *test_server;
static int (*global_filter)(void *line_item);

typedef void (*ItemCallback)(void *client, void *line_item);
typedef void (*FailCallback)(void *client, int code, const char *message);
typedef void (*RewardCallback)(void *client, void *line_item, const char *type, int amount);

typedef struct {
    int kind, type, destroyed;
    void *client;
    char *unit_id;  /* as the app asked; the stand-in serves its built-in unit of the ad's type */
    AdUnit *unit;
    ItemCallback received, present, dismiss, leave, video_start, video_complete, reward_failed;
    FailCallback failed;
    RewardCallback reward;
    int (*filter)(void *client, void *line_item);
    int ready;
    LineItem *ready_item, *shown_item;
} Ad;

static Ad *ad_create(int type, void *client, const char *unit_id)
{
    Ad *ad = calloc(1, sizeof(Ad));
    if (ad == NULL)
        return NULL;
    ad->kind = KIND_AD;
    ad->type = type;
    ad->client = client;
    ad->unit_id = heap_copy(unit_id);
    ad->unit = &units[type == AD_INTERSTITIAL ? 0 : type == AD_REWARDED ? 1 : type == AD_MIX_VIEW ? 2 : 3];
    return ad;
}

static int accepts(Ad *ad, LineItem *item)
{
    if (ad->filter)
        return ad->filter(ad->client, item);
    if (global_filter)
        return global_filter(item);
    return 1;
}

/* Walks the waterfall by priority (lowest number first) and takes the first accepted line item. */
static void ad_load(Ad *ad)
{
    LineItemArray *array = &ad->unit->line_items;
    int done[4] = { 0 }, n, i;
    LineItem *found = NULL;
    if (ad->destroyed)
        return;
    ad->ready = 0;
    ad->ready_item = NULL;
    for (n = 0; n < array->count && found == NULL; n++) {
        int best = -1;
        for (i = 0; i < array->count; i++)
            if (!done[i] && (best < 0 || array->items[i]->priority < array->items[best]->priority))
                best = i;
        done[best] = 1;
        if (accepts(ad, array->items[best]))
            found = array->items[best];
    }
    if (found) {
        ad->ready = 1;
        ad->ready_item = found;
        if (ad->received)
            ad->received(ad->client, found);
    } else if (ad->failed) {
        ad->failed(ad->client, NO_FILL_CODE, NO_FILL_MESSAGE);
    }
}

/* Readiness is cleared first and everything is copied, so a callback may load again or destroy the ad. */
static void ad_show(Ad *ad)
{
    Ad copy = *ad;
    LineItem *item = ad->ready_item;
    if (!ad->ready || ad->destroyed)
        return;
    ad->ready = 0;
    ad->ready_item = NULL;
    if (ad->type == AD_MIX_VIEW)
        ad->shown_item = item;
    if (copy.present)
        copy.present(copy.client, item);
    if (copy.video_start)
        copy.video_start(copy.client, item);
    if (copy.video_complete)
        copy.video_complete(copy.client, item);
    if (copy.reward && copy.unit->reward)
        copy.reward(copy.client, item, copy.unit->reward->type, copy.unit->reward->amount);
    if (copy.dismiss && copy.type != AD_MIX_VIEW)
        copy.dismiss(copy.client, item);
}

static void ad_hide(Ad *ad)
{
    LineItem *item = ad->shown_item;
    ad->shown_item = NULL;
    if (item && ad->dismiss)
        ad->dismiss(ad->client, item);
}

static void ad_destroy(Ad *ad)
{
    ad->destroyed = 1;
    ad->ready = 0;
    ad->ready_item = ad->shown_item = NULL;
}

void TXADRelease(void *obj)
{
    LOG("%p", obj);
    if (obj == NULL)
        return;
    switch (*(int *)obj) {
    case KIND_AD: free(((Ad *)obj)->unit_id); break;
    case KIND_SEGMENT: free(((Segment *)obj)->channel); break;
    case KIND_LAYOUT: free(((Layout *)obj)->name); break;
    case KIND_CONFIGS: {
        Configs *configs = obj;
        while (configs->count > 0)
            free(configs->items[--configs->count]);
        free(configs->items);
        break;
    }
    default: return;
    }
    free(obj);
}

/* ---- global settings ---- */
void TXADInit(const char *id) { LOG("\"%s\"", S(id)); free(app_id); app_id = heap_copy(id); }
void TXADSetGdprConsent(int consent) { LOG("%d", consent); }
void TXADSetLogEnable(int enable) { LOG("%d", enable); }
void TXADSetTestMode(int mode) { LOG("%d", mode); }
void TXADSetTestServer(const char *server) { LOG("\"%s\"", S(server)); free(test_server); test_server = heap_copy(server); }
void TXADSetGlobalNetworkDebugMode(int mode) { LOG("%d", mode); }
void TXADSetNetworkDebugMode(int network, int mode) { LOG("%d, %d", network, mode); }
void TXADSetGlobalNetworkTestMode(int mode) { LOG("%d", mode); }
void TXADSetNetworkTestMode(int network, int mode) { LOG("%d, %d", network, mode); }
void TXADSetiOSAppPauseOnBackground(int pause) { LOG("%d", pause); }
void TXADSetGlobalNetworkConfigs(Configs *configs) { LOG("%p", (void *)configs); }
void TXADSetSegment(Segment *seg) { LOG("%p", (void *)seg); }
void TXADSetLineItemFilterCallback(int (*filter)(void *)) { LOG("%s", filter ? "filter" : "NULL"); global_filter = filter; }

/* A stable uid: a hash of the app id. */
char *TXADGetUid(void)
{
    char uid[32];
    unsigned hash = 2166136261u;
    const char *p;
    LOG("");
    for (p = app_id ? app_id : ""; *p; p++)
        hash = (hash ^ (unsigned char)*p) * 16777619u;
    snprintf(uid, sizeof uid, "txad-uid-%08x", hash);
    return heap_copy(uid);
}

int TXADScreen_IsPortrait(void) { LOG(""); return 1; }
int TXADScreen_IsTablet(void) { LOG(""); return 0; }

/* ---- ads: the members every ad type shares ---- */
#define AD_CREATE(fn, type) \
    Ad *fn(void *client, const char *id) { LOG("%p, \"%s\"", client, S(id)); return ad_create(type, client, id); }
#define AD_CALL(fn, action) \
    void fn(Ad *ad) { LOG("%p", (void *)ad); if (ad) action(ad); }
#define AD_SHOW_SCENE(fn) \
    void fn(Ad *ad, const char *scene) { LOG("%p, \"%s\"", (void *)ad, S(scene)); if (ad) ad_show(ad); }
#define AD_READY(fn) \
    int fn(Ad *ad) { LOG("%p", (void *)ad); return ad ? ad->ready : 0; }
#define AD_READY_ITEM(fn) \
    LineItem *fn(Ad *ad) { LOG("%p", (void *)ad); return ad ? ad->ready_item : NULL; }
#define AD_MUTED(fn) \
    void fn(Ad *ad, int muted) { LOG("%p, %d", (void *)ad, muted); }
#define AD_EXPRESS_SIZE(fn) \
    void fn(Ad *ad, float w, float h) { LOG("%p, %g, %g", (void *)ad, w, h); }
#define AD_BANNER_SIZE(fn) \
    void fn(Ad *ad, int size) { LOG("%p, %d", (void *)ad, size); }
#define AD_LAYOUT(fn) \
    void fn(Ad *ad, Layout *layout) { LOG("%p, %p", (void *)ad, (void *)layout); }
#define AD_CONFIGS(fn) \
    void fn(Ad *ad, Configs *configs) { LOG("%p, %p", (void *)ad, (void *)configs); }
#define AD_FILTER(fn) \
    void fn(Ad *ad, int (*filter)(void *, void *)) { LOG("%p, %s", (void *)ad, filter ? "filter" : "NULL"); if (ad) ad->filter = filter; }

/* Interstitial */
AD_CREATE(TXADCreateInterstitialAd, AD_INTERSTITIAL)
void TXADSetInterstitialAdCallbacks(Ad *ad, ItemCallback received, FailCallback failed, ItemCallback present,
    ItemCallback leave, ItemCallback video_start, ItemCallback video_complete, ItemCallback dismiss)
{
    LOG("%p, ...", (void *)ad);
    if (ad == NULL)
        return;
    ad->received = received; ad->failed = failed; ad->present = present; ad->leave = leave;
    ad->video_start = video_start; ad->video_complete = video_complete; ad->dismiss = dismiss;
}
AD_EXPRESS_SIZE(TXADSetInterstitialAdExpressAdSize)
AD_MUTED(TXADSetInterstitialAdMuted)
AD_CONFIGS(TXADSetInterstitialAdNetworkConfigs)
AD_FILTER(TXADSetInterstitialLineItemFilterCallback)
AD_CALL(TXADLoadInterstitialAd, ad_load)
AD_READY(TXADIsInterstitialAdReady)
AD_READY_ITEM(TXADGetInterstitialAdReadyLineItem)
AD_CALL(TXADShowInterstitialAd, ad_show)
AD_SHOW_SCENE(TXADShowInterstitialAdWithSceneId)
AD_CALL(TXADDestroyInterstitialAd, ad_destroy)

/* Rewarded video: did-open is "present", did-close is "dismiss". */
AD_CREATE(TXADCreateRewardedVideoAd, AD_REWARDED)
void TXADSetRewardedVideoAdCallbacks(Ad *ad, ItemCallback received, ItemCallback open, ItemCallback leave,
    ItemCallback close, FailCallback failed, ItemCallback start, ItemCallback complete, RewardCallback reward,
    ItemCallback reward_failed)
{
    LOG("%p, ...", (void *)ad);
    if (ad == NULL)
        return;
    ad->received = received; ad->present = open; ad->leave = leave; ad->dismiss = close; ad->failed = failed;
    ad->video_start = start; ad->video_complete = complete; ad->reward = reward; ad->reward_failed = reward_failed;
}
AD_MUTED(TXADSetRewardedVideoAdMuted)
AD_CONFIGS(TXADSetRewardedVideoAdNetworkConfigs)
AD_FILTER(TXADSetRewardedVideoAdLineItemFilterCallback)
AD_CALL(TXADLoadRewardedVideoAd, ad_load)
AD_READY(TXADIsRewardedVideoAdReady)
AD_READY_ITEM(TXADGetRewardedVideoAdReadyLineItem)
RewardItem *TXADGetRewardedVideoAdRewardItem(Ad *ad) { LOG("%p", (void *)ad); return ad ? ad->unit->reward : NULL; }
AD_CALL(TXADShowRewardedVideoAd, ad_show)
AD_SHOW_SCENE(TXADShowRewardedVideoAdWithSceneId)
AD_CALL(TXADDestroyRewardedVideoAd, ad_destroy)

/* Mix view: Show presents, Hide dismisses. */
AD_CREATE(TXADCreateMixViewAd, AD_MIX_VIEW)
void TXADSetMixViewAdCallbacks(Ad *ad, ItemCallback received, FailCallback failed, ItemCallback present,
    ItemCallback dismiss, ItemCallback leave)
{
    LOG("%p, ...", (void *)ad);
    if (ad == NULL)
        return;
    ad->received = received; ad->failed = failed; ad->present = present; ad->dismiss = dismiss; ad->leave = leave;
}
AD_BANNER_SIZE(TXADSetMixViewAdBannerAdSize)
AD_LAYOUT(TXADSetMixViewAdLayout)
AD_EXPRESS_SIZE(TXADSetMixViewAdExpressAdSize)
AD_MUTED(TXADSetMixViewAdMuted)
AD_CONFIGS(TXADSetMixViewAdNetworkConfigs)
AD_FILTER(TXADSetMixViewAdLineItemFilterCallback)
AD_CALL(TXADLoadMixViewAd, ad_load)
AD_READY(TXADIsMixViewAdReady)
AD_READY_ITEM(TXADGetMixViewAdReadyLineItem)
AD_CALL(TXADShowMixView, ad_show)
AD_SHOW_SCENE(TXADShowMixViewWithSceneId)
AD_CALL(TXADHideMixViewAd, ad_hide)
void TXADSetMixViewAdPosition(Ad *ad, int pos) { LOG("%p, %d", (void *)ad, pos); }
void TXADSetMixViewAdPositionWithPos(Ad *ad, int x, int y) { LOG("%p, %d, %d", (void *)ad, x, y); }
void TXADSetMixViewAdPositionRelative(Ad *ad, int pos, int x, int y) { LOG("%p, %d, %d, %d", (void *)ad, pos, x, y); }
AD_CALL(TXADDestroyMixViewAd, ad_destroy)

/* Mix full screen */
AD_CREATE(TXADCreateMixFullScreenAd, AD_MIX_FULL)
void TXADSetMixFullScreenAdCallbacks(Ad *ad, ItemCallback received, FailCallback failed, ItemCallback present,
    ItemCallback dismiss, ItemCallback leave, ItemCallback video_start, ItemCallback video_complete,
    RewardCallback reward, ItemCallback reward_failed)
{
    LOG("%p, ...", (void *)ad);
    if (ad == NULL)
        return;
    ad->received = received; ad->failed = failed; ad->present = present; ad->dismiss = dismiss; ad->leave = leave;
    ad->video_start = video_start; ad->video_complete = video_complete; ad->reward = reward; ad->reward_failed = reward_failed;
}
AD_BANNER_SIZE(TXADSetMixFullScreenAdBannerAdSize)
AD_LAYOUT(TXADSetMixFullScreenAdLayout)
AD_EXPRESS_SIZE(TXADSetMixFullScreenAdExpressAdSize)
AD_MUTED(TXADSetMixFullScreenAdMuted)
AD_CONFIGS(TXADSetMixFullScreenAdNetworkConfigs)
AD_FILTER(TXADSetMixFullScreenAdLineItemFilterCallback)
AD_CALL(TXADLoadMixFullScreenAd, ad_load)
AD_READY(TXADIsMixFullScreenAdReady)
AD_READY_ITEM(TXADGetMixFullScreenAdReadyLineItem)
AD_CALL(TXADShowMixFullScreenAd, ad_show)
AD_SHOW_SCENE(TXADShowMixFullScreenAdWithSceneId)
AD_CALL(TXADDestroyMixFullScreenAd, ad_destroy)

/* ---- native ad layouts ---- */
Layout *TXADCreateNativeAdLayout(const char *name)
{
    Layout *layout = calloc(1, sizeof(Layout));
    LOG("\"%s\"", S(name));
    if (layout) {
        layout->kind = KIND_LAYOUT;
        layout->name = heap_copy(name);
    }
    return layout;
}
#define AREA(fn) void fn(Layout *l) { LOG("%p", (void *)l); }
AREA(TXADAddInteractiveAreaTitle)
AREA(TXADAddInteractiveAreaSubTitle)
AREA(TXADAddInteractiveAreaBody)
AREA(TXADAddInteractiveAreaAdvertiser)
AREA(TXADAddInteractiveAreaCallToAction)
AREA(TXADAddInteractiveAreaIcon)
AREA(TXADAddInteractiveAreaMediaView)
AREA(TXADAddInteractiveAreaAdChoices)
AREA(TXADAddInteractiveAreaRatingView)
AREA(TXADAddInteractiveAreaRatingLabel)
AREA(TXADAddInteractiveAreaPrice)
AREA(TXADAddInteractiveAreaStore)
AREA(TXADAddInteractiveAreaRootView)

/* ---- network configs: each config is a string, kept as a copy ---- */
Configs *TXADCreateNetworkConfigs(void)
{
    Configs *configs = calloc(1, sizeof(Configs));
    LOG("");
    if (configs)
        configs->kind = KIND_CONFIGS;
    return configs;
}

void TXADAddNetworkConfig(Configs *configs, const char *config)
{
    char **items;
    LOG("%p, \"%s\"", (void *)configs, S(config));
    if (configs == NULL || config == NULL)
        return;
    items = realloc(configs->items, (configs->count + 1) * sizeof(char *));
    if (items == NULL)
        return;
    configs->items = items;
    configs->items[configs->count++] = heap_copy(config);
}

/* ---- segments ---- */
Segment *TXADCreateSegment(void)
{
    Segment *seg = calloc(1, sizeof(Segment));
    LOG("");
    if (seg)
        seg->kind = KIND_SEGMENT;
    return seg;
}

void TXADSetSegmentChannel(Segment *seg, const char *channel)
{
    LOG("%p, \"%s\"", (void *)seg, S(channel));
    if (seg && seg->kind == KIND_SEGMENT) {
        free(seg->channel);
        seg->channel = heap_copy(channel);
    }
}

/* ---- getters over the built-in data ---- */
#define GET(T, fn, R, expr, none) R fn(T *o) { LOG("%p", (void *)o); return o ? (expr) : none; }
GET(Segment, TXADGetSegmentId, char *, heap_copy(o->id), NULL)
GET(Segment, TXADGetSegmentPriority, int, o->priority, 0)
GET(Segment, TXADGetSegmentChannel, char *, heap_copy(o->channel), NULL)
GET(Segment, TXADGetSegmentCondition, char *, heap_copy(o->condition), NULL)

GET(LineItem, TXADGetLineItemMediationVersion, char *, heap_copy(o->mediation_version), NULL)
GET(LineItem, TXADGetLineItemName, char *, heap_copy(o->name), NULL)
GET(LineItem, TXADGetLineItemAdType, int, o->ad_unit->ad_type, 0)
GET(LineItem, TXADGetLineItemNetwork, int, o->network, 0)
GET(LineItem, TXADGetLineItemPriority, int, o->priority, 0)
GET(LineItem, TXADGetLineItemEcpm, float, o->ecpm, 0)
GET(LineItem, TXADGetLineItemRequestTimeOut, int, o->request_timeout, 0)
GET(LineItem, TXADGetLineItemIsHeaderBidding, int, o->header_bidding, 0)
GET(LineItem, TXADGetLineItemHeaderBiddingTimeOut, int, o->header_bidding_timeout, 0)
GET(LineItem, TXADGetLineItemServerExtras, char *, heap_copy(o->server_extras), NULL)
GET(LineItem, TXADGetLineItemNetworkAdUnitId, char *, heap_copy(o->network_ad_unit_id), NULL)
GET(LineItem, TXADGetLineItemAdUnit, AdUnit *, o->ad_unit, NULL)
GET(LineItem, TXADGetLineItemSecondaryLineItem, SecondaryLineItem *, o->secondary, NULL)
GET(LineItem, TXADGetLineItemTId, char *, heap_copy(o->tid), NULL)

GET(SecondaryLineItem, TXADGetSecondaryLineItemNetwork, int, o->network, 0)
GET(SecondaryLineItem, TXADGetSecondaryLineItemEcpm, float, o->ecpm, 0)
GET(SecondaryLineItem, TXADGetSecondaryLineItemAdUnitId, char *, heap_copy(o->ad_unit_id), NULL)

GET(RewardItem, TXADGetRewardItemType, char *, heap_copy(o->type), NULL)
GET(RewardItem, TXADGetRewardItemAmount, int, o->amount, 0)

GET(AdUnit, TXADGetAdUnitName, char *, heap_copy(o->name), NULL)
GET(AdUnit, TXADGetAdUnitId, char *, heap_copy(o->id), NULL)
GET(AdUnit, TXADGetAdUnitAdType, int, o->ad_type, 0)
GET(AdUnit, TXADGetAdUnitLoadMode, LoadMode *, o->load_mode, NULL)
GET(AdUnit, TXADGetAdUnitBannerAdSize, int, o->banner_size, 0)
GET(AdUnit, TXADGetAdUnitBannerRefreshInterval, int, o->refresh_interval, 0)
GET(AdUnit, TXADGetAdUnitRewardItem, RewardItem *, o->reward, NULL)
GET(AdUnit, TXADGetAdUnitSegment, Segment *, o->segment, NULL)
GET(AdUnit, TXADGetAdUnitLineItemArray, LineItemArray *, &o->line_items, NULL)
GET(LineItemArray, TXADGetAdUnitLineItemArrayCount, int, o->count, 0)

LineItem *TXADGetAdUnitLineItem(LineItemArray *array, int index)
{
    LOG("%p, %d", (void *)array, index);
    return array && index >= 0 && index < array->count ? array->items[index] : NULL;
}

GET(LoadMode, TXADGetLoadModeId, int, o->id, 0)
GET(LoadMode, TXADGetLoadModeParallelCount, int, o->parallel_count, 0)
GET(LoadMode, TXADGetLoadModeIsUseWaterfallCacheFirst, int, o->cache_first, 0)
GET(LoadMode, TXADGetLoadModeAutoLoadConfig, AutoLoadConfig *, o->auto_load, NULL)

GET(AutoLoadConfig, TXADGetAutoLoadConfigCacheCount, int, o->cache_count, 0)
GET(AutoLoadConfig, TXADGetAutoLoadConfigParallelCount, int, o->parallel_count, 0)
GET(AutoLoadConfig, TXADGetAutoLoadConfigMinErrorTime, int, o->min_error, 0)
GET(AutoLoadConfig, TXADGetAutoLoadConfigMaxErrorTime, int, o->max_error, 0)
GET(AutoLoadConfig, TXADGetAutoLoadConfigMinFreezeTime, int, o->min_freeze, 0)
GET(AutoLoadConfig, TXADGetAutoLoadConfigMaxFreezeTime, int, o->max_freeze, 0)
GET(AutoLoadConfig, TXADGetAutoLoadConfigDelayFactor, float, o->delay_factor, 0)
