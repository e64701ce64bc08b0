import os, socket, subprocess, sys, time
from pathlib import Path

import pytest

ROOT = Path(__file__).resolve().parent.parent
STUBS = ROOT / 'stubs' / 'bibl'
DLLS = ['libgcc_s_dw2-1.dll', 'libstdc++-6.dll', 'libwinpthread-1.dll', 'Qt5Core.dll', 'Qt5Gui.dll', 'Qt5Widgets.dll']


@pytest.fixture(scope='module')
def proxy():
    with socket.socket() as s:
        s.bind(('127.0.0.1', 0))
        port = s.getsockname()[1]
    server = subprocess.Popen([sys.executable, ROOT / 'stubs' / 'server.py', str(port)], stderr=subprocess.DEVNULL)
    while socket.socket().connect_ex(('127.0.0.1', port)):
        time.sleep(0.1)
    yield f'http://127.0.0.1:{port}'
    server.kill()


def run(folder, keys, proxy):
    command = f'dotnet {ROOT}/bin/Debug/net10.0/Pobierator.dll'
    subprocess.run(['script', '-qec', command, '/dev/null'], input=keys, cwd=folder, env={**os.environ, 'http_proxy': proxy}, check=True, timeout=60)
    return folder / 'BIBLIOTEKA'


def test_first_run_fetches_library_and_sample_data(tmp_path, proxy):
    target = run(tmp_path, b'tx', proxy)
    for name in ['platforms/qwindows.dll', *DLLS, 'Biblioteka.exe', 'data.dat']:
        assert (target / name).read_bytes() == (STUBS / name).read_bytes()


def test_later_run_keeps_what_is_there_and_skips_data_on_n(tmp_path, proxy):
    target = tmp_path / 'BIBLIOTEKA'
    (target / 'platforms').mkdir(parents=True)
    for name in ['platforms/qwindows.dll', 'Qt5Core.dll']:
        (target / name).write_bytes(b'old')
    (target / 'Biblioteka.exe').write_bytes(b'old')
    run(tmp_path, b'nx', proxy)
    for name in ['platforms/qwindows.dll', 'Qt5Core.dll']:
        assert (target / name).read_bytes() == b'old'
    for name in [*DLLS[:3], *DLLS[4:], 'Biblioteka.exe']:
        assert (target / name).read_bytes() == (STUBS / name).read_bytes()
    assert not (target / 'data.dat').exists()


def test_run_after_failed_plugin_download_fetches_it(tmp_path, proxy):
    (tmp_path / 'BIBLIOTEKA' / 'platforms').mkdir(parents=True)
    target = run(tmp_path, b'nx', proxy)
    assert (target / 'platforms/qwindows.dll').read_bytes() == (STUBS / 'platforms/qwindows.dll').read_bytes()
