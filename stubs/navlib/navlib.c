/*
 * Stand-in for navlib (TDxNavLib), the 3Dconnexion driver's navigation library, which is not on
 * these machines. Built into libTDxNavLib.so by the tests' and the example's builds. It does
 * navlib's property work: it calls the application's accessors for their properties and keeps
 * navlib's own (strings, the commands tree and the images, the last two as text outlines).
 * There is no device: whoever calls NlWriteValue and NlReadValue plays it.
 */
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { TYPE_ACTIONNODES = 11, TYPE_STRING, TYPE_CSTRING, TYPE_IMAGEARRAY }; /* as ValueType in C# */
enum { ERR_INVALID_ARGUMENT = 0x16, ERR_INSUFFICIENT_BUFFER = 0x77, ERR_PROPERTY_NOT_FOUND = 0x0201 };
#define NAVLIB_ERROR(errc) (0x80040000u | (errc))

typedef struct action_node {
    uint32_t size;
    int32_t type; /* 0 set, 1 category, 2 action */
    const struct action_node *next, *children;
    const char *id, *label, *description;
} action_node_t;

typedef struct {
    uint32_t size;
    int32_t type; /* 1 file, 2 resource, 3 image data, 4 glyph */
    const char *id;
    union {
        struct { const char *file_name; int32_t index; } file;
        struct { const char *file_name, *id, *type; int32_t index; } resource;
        struct { const uint8_t *data; uint32_t size; int32_t index; } image;
        struct { const char *font_family; const uint16_t *glyphs; void *reserved1, *reserved2; } glyph;
    };
} si_image_t;

typedef struct {
    int32_t type;
    union {
        uint32_t b;
        int32_t i;
        float f;
        double d;
        double point[3], plane[4], box[6], frustum[6], matrix[16];
        const action_node_t *nodes;
        struct { const void *p; size_t count; } array;
    };
} value_t;

typedef uint32_t (*accessor_fn)(uint64_t param, const char *name, value_t *value);

typedef struct {
    const char *name;
    accessor_fn fnGet, fnSet;
    uint64_t param;
} accessor_t;

typedef struct {
    uint32_t size;
    int32_t multi_threaded;
    int32_t options;
} create_options_t;

typedef struct property {
    char *name;
    value_t value; /* strings and outlines: array.p owns a copy */
    struct property *next;
} property_t;

typedef struct instance {
    uint64_t handle;
    accessor_t *accessors;
    size_t count;
    property_t *properties;
    struct instance *next;
} instance_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static instance_t *instances;
static uint64_t last_handle;

static instance_t *find_instance(uint64_t handle)
{
    for (instance_t *i = instances; i; i = i->next)
        if (i->handle == handle)
            return i;
    return NULL;
}

static const accessor_t *find_accessor(const instance_t *instance, const char *name)
{
    for (size_t k = 0; k < instance->count; ++k)
        if (strcmp(instance->accessors[k].name, name) == 0)
            return &instance->accessors[k];
    return NULL;
}

static property_t *find_property(const instance_t *instance, const char *name)
{
    for (property_t *p = instance->properties; p; p = p->next)
        if (strcmp(p->name, name) == 0)
            return p;
    return NULL;
}

/* A growing text, for the outlines. */
typedef struct { char *text; size_t length; } text_t;

static void append(text_t *t, const char *format, ...)
{
    va_list args;
    va_start(args, format);
    int n = vsnprintf(NULL, 0, format, args);
    va_end(args);
    t->text = realloc(t->text, t->length + n + 1);
    va_start(args, format);
    vsnprintf(t->text + t->length, n + 1, format, args);
    va_end(args);
    t->length += n;
}

static const char *text_or_empty(const char *s) { return s ? s : ""; }

static void outline_nodes(text_t *t, const action_node_t *node, int depth)
{
    static const char *kinds[] = {"set", "category", "command"};
    for (; node; node = node->next) {
        append(t, "%*s%s %s \"%s\"\n", 2 * depth, "", node->type >= 0 && node->type <= 2 ? kinds[node->type] : "?",
               text_or_empty(node->id), text_or_empty(node->label));
        outline_nodes(t, node->children, depth + 1);
    }
}

static void outline_images(text_t *t, const si_image_t *images, size_t count)
{
    for (size_t k = 0; k < count; ++k) {
        const si_image_t *image = &images[k];
        append(t, "%s ", text_or_empty(image->id));
        switch (image->type) {
        case 1: append(t, "file %s#%d\n", image->file.file_name, image->file.index); break;
        case 2: append(t, "resource %s %s/%s#%d\n", image->resource.file_name, image->resource.type,
                       image->resource.id, image->resource.index); break;
        case 3: append(t, "data %u bytes#%d\n", image->image.size, image->image.index); break;
        case 4:
            append(t, "glyph %s", image->glyph.font_family);
            for (const uint16_t *g = image->glyph.glyphs; g && *g; ++g)
                append(t, " U+%04X", *g);
            append(t, "\n");
            break;
        default: append(t, "none\n");
        }
    }
}

/* Keeps a copy of a value of navlib's own: strings copied, the commands tree and images as outlines. */
static void keep(property_t *property, const value_t *value)
{
    if (property->value.type == TYPE_STRING)
        free((void *)property->value.array.p);
    property->value = *value;
    text_t t = {NULL, 0};
    if (value->type == TYPE_ACTIONNODES)
        outline_nodes(&t, value->nodes, 0);
    else if (value->type == TYPE_IMAGEARRAY)
        outline_images(&t, value->array.p, value->array.count);
    else if (value->type == TYPE_STRING || value->type == TYPE_CSTRING) {
        t.length = value->array.count ? value->array.count - 1 : 0;
        t.text = malloc(t.length + 1);
        memcpy(t.text, value->array.p, t.length);
    } else
        return;
    if (!t.text)
        t.text = malloc(1);
    t.text[t.length] = '\0';
    property->value.type = TYPE_STRING;
    property->value.array.p = t.text;
    property->value.array.count = t.length + 1;
}

/* Answers a kept value; a string by the insufficient-buffer protocol. */
static uint32_t answer(const property_t *property, value_t *value)
{
    if (property->value.type != TYPE_STRING) {
        *value = property->value;
        return 0;
    }
    size_t needed = property->value.array.count;
    value->type = TYPE_STRING;
    if (!value->array.p || value->array.count < needed) {
        value->array.count = needed;
        return NAVLIB_ERROR(ERR_INSUFFICIENT_BUFFER);
    }
    memcpy((void *)value->array.p, property->value.array.p, needed);
    value->array.count = needed;
    return 0;
}

uint32_t NlCreate(uint64_t *handle, const char *appname, const accessor_t *accessors, size_t count,
                  const create_options_t *options)
{
    (void)appname;
    (void)options;
    instance_t *instance = calloc(1, sizeof *instance);
    instance->accessors = calloc(count ? count : 1, sizeof *accessors);
    for (size_t k = 0; k < count; ++k) {
        instance->accessors[k] = accessors[k];
        instance->accessors[k].name = strdup(accessors[k].name);
    }
    instance->count = count;
    pthread_mutex_lock(&lock);
    instance->handle = ++last_handle;
    instance->next = instances;
    instances = instance;
    pthread_mutex_unlock(&lock);
    *handle = instance->handle;
    return 0;
}

uint32_t NlClose(uint64_t handle)
{
    pthread_mutex_lock(&lock);
    instance_t **link = &instances;
    while (*link && (*link)->handle != handle)
        link = &(*link)->next;
    instance_t *instance = *link;
    if (instance)
        *link = instance->next;
    pthread_mutex_unlock(&lock);
    if (!instance)
        return NAVLIB_ERROR(ERR_INVALID_ARGUMENT);
    for (size_t k = 0; k < instance->count; ++k)
        free((void *)instance->accessors[k].name);
    while (instance->properties) {
        property_t *p = instance->properties;
        instance->properties = p->next;
        if (p->value.type == TYPE_STRING)
            free((void *)p->value.array.p);
        free(p->name);
        free(p);
    }
    free(instance->accessors);
    free(instance);
    return 0;
}

/* Calls the property's accessor outside the lock, or does fn_own under it. */
static uint32_t access(uint64_t handle, const char *name, value_t *value, int set,
                       uint32_t (*fn_own)(instance_t *, const char *, value_t *))
{
    pthread_mutex_lock(&lock);
    instance_t *instance = find_instance(handle);
    const accessor_t *accessor = instance ? find_accessor(instance, name) : NULL;
    accessor_fn fn = accessor ? (set ? accessor->fnSet : accessor->fnGet) : NULL;
    uint64_t param = accessor ? accessor->param : 0;
    uint32_t result = !instance ? NAVLIB_ERROR(ERR_INVALID_ARGUMENT)
                    : accessor ? 0 : fn_own(instance, name, value);
    pthread_mutex_unlock(&lock);
    if (accessor)
        result = fn ? fn(param, name, value) : NAVLIB_ERROR(ERR_INVALID_ARGUMENT);
    return result;
}

static uint32_t read_own(instance_t *instance, const char *name, value_t *value)
{
    const property_t *property = find_property(instance, name);
    return property ? answer(property, value) : NAVLIB_ERROR(ERR_PROPERTY_NOT_FOUND);
}

static uint32_t write_own(instance_t *instance, const char *name, value_t *value)
{
    property_t *property = find_property(instance, name);
    if (!property) {
        property = calloc(1, sizeof *property);
        property->name = strdup(name);
        property->next = instance->properties;
        instance->properties = property;
    }
    keep(property, value);
    return 0;
}

uint32_t NlReadValue(uint64_t handle, const char *name, value_t *value)
{
    return access(handle, name, value, 0, read_own);
}

uint32_t NlWriteValue(uint64_t handle, const char *name, const value_t *value)
{
    return access(handle, name, (value_t *)value, 1, write_own);
}
