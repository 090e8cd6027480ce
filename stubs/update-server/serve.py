#!/usr/bin/env python3
"""Stand-in for the update server: zips each folder under packages/ into www/<folder>.zip (Patch2.zip
also carries the built patch runner stand-in ActionpointPatches.exe), puts Updates.xml beside them and
serves www/ on 127.0.0.1:8000 with python3's http.server. Build the solution first (dotnet build)."""
import functools, http.server, os, shutil, sys, zipfile

HERE = os.path.dirname(os.path.abspath(__file__))
WWW = os.path.join(HERE, 'www')
PATCH_RUNNER = os.path.join(HERE, '..', 'ActionpointPatches', 'bin', 'Debug', 'net48', 'ActionpointPatches.exe')
RUNNER_PACKAGE = 'Patch2'


def build():
    if not os.path.isfile(PATCH_RUNNER):
        sys.exit('missing %s: run dotnet build first' % PATCH_RUNNER)
    os.makedirs(WWW, exist_ok=True)
    shutil.copy(os.path.join(HERE, 'Updates.xml'), WWW)
    packages = os.path.join(HERE, 'packages')
    for name in sorted(os.listdir(packages)):
        folder = os.path.join(packages, name)
        with zipfile.ZipFile(os.path.join(WWW, name + '.zip'), 'w', zipfile.ZIP_DEFLATED) as package:
            for root, _, files in os.walk(folder):
                for file in sorted(files):
                    path = os.path.join(root, file)
                    package.write(path, os.path.relpath(path, folder))
            if name == RUNNER_PACKAGE:
                package.write(PATCH_RUNNER, 'ActionpointPatches.exe')


if __name__ == '__main__':
    build()
    handler = functools.partial(http.server.SimpleHTTPRequestHandler, directory=WWW)
    print('serving %s on http://127.0.0.1:8000/' % WWW, flush=True)
    http.server.ThreadingHTTPServer(('127.0.0.1', 8000), handler).serve_forever()
