/*
 * libuser32.so — stand-in for the one user32.dll entry DataReports calls (SendMessage, used by
 * obtaDexGraphics for EM_FORMATRANGE on a RichTextBox): NOT Windows user32. Linux has no Win32
 * rich edit control, so this native shim only forwards the call into the managed stand-in
 * User32Stub.SendMessage (User32Stub.dll, which must sit next to this library) through the Mono
 * embedding API of the running mono process; all answers come from there. Mono loads it for
 * DllImport("user32.dll") by its name when it sits next to DataReports.dll (the csproj copies it).
 * Build (from the repository root):
 *   gcc -shared -fPIC -O2 -I/usr/include/mono-2.0 -o stubs/libuser32.so stubs/user32.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <mono/jit/jit.h>
#include <mono/metadata/appdomain.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/class.h>
#include <mono/metadata/object.h>
#include <mono/metadata/exception.h>

static MonoMethod *method;

/* Finds User32Stub.SendMessage(IntPtr, int, int, IntPtr) in User32Stub.dll beside this library. */
static MonoMethod *find_method(void)
{
    Dl_info info;
    char path[PATH_MAX];
    MonoAssembly *assembly;
    MonoClass *klass;

    if (!dladdr((void *)&find_method, &info) || strlen(info.dli_fname) >= PATH_MAX - 32)
        return NULL;
    strcpy(path, info.dli_fname);
    strcpy(path, dirname(path));
    strcat(path, "/User32Stub.dll");
    assembly = mono_domain_assembly_open(mono_domain_get(), path);
    if (!assembly)
        return NULL;
    klass = mono_class_from_name(mono_assembly_get_image(assembly), "", "User32Stub");
    return klass ? mono_class_get_method_from_name(klass, "SendMessage", 4) : NULL;
}

int SendMessage(void *hWnd, int msg, int wParam, void *lParam)
{
    void *args[4];
    MonoObject *exc = NULL;
    MonoObject *ret;

    if (!method)
        method = find_method();
    if (!method)
    {
        /* Without an answer the callers' pagination loops could not end, so stop here. */
        fprintf(stderr, "libuser32: User32Stub.dll not found beside libuser32.so\n");
        abort();
    }
    args[0] = &hWnd;
    args[1] = &msg;
    args[2] = &wParam;
    args[3] = &lParam;
    ret = mono_runtime_invoke(method, NULL, args, &exc);
    /* A managed failure is thrown on to the caller of SendMessage. */
    if (exc)
        mono_raise_exception((MonoException *)exc);
    return *(int *)mono_object_unbox(ret);
}
