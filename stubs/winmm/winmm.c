/*
 * winmm.dll の代わり（Windows 以外でのスタブ）。
 * Zentelix.WaveformAudio.WaveformAudio が DllImport("winmm.dll") で呼ぶ関数だけを持つ。
 * - mmio*：RIFF WAVE ファイルを実際に読み書きする。
 * - waveOut*：サウンドデバイスの代わり。書き込まれたバッファを実時間どおりに読み，終わるとヘッダに WHDR_DONE を立てる。
 *   環境変数 WINMM_WAVEOUT がファイル名を指すときは，読んだバイト列をそのファイルに追記する。
 * 引数と構造体は WaveformAudio の宣言どおり。libwinmm.so としてビルドされ，Zentelix.dll の横に置かれる。
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef struct {
  uint32_t ckid, ckSize, fccType, dwDataOffset, dwFlags;
} MMCKINFO;

typedef struct {
  void *lpData;
  uint32_t dwBufferLength, dwBytesRecorded;
  void *dwUser;
  uint32_t dwFlags, dwLoops;
  void *lpNext;
  uint32_t reserved;
} WAVEHDR;

#define MMIO_WRITE 0x00000001u
#define MMIO_READWRITE 0x00000002u
#define MMIO_CREATE 0x00001000u
#define MMIO_FINDCHUNK 0x00000010u
#define MMIO_FINDRIFF 0x00000020u
#define MMIO_CREATERIFF 0x00000020u
#define MMIO_DIRTY 0x10000000u
#define MMIOERR_CANNOTWRITE 262u
#define MMIOERR_CANNOTSEEK 263u
#define MMIOERR_CHUNKNOTFOUND 265u
#define MMSYSERR_INVALHANDLE 5u
#define MMSYSERR_NOMEM 7u
#define WAVERR_STILLPLAYING 33u
#define WHDR_DONE 0x00000001u
#define WHDR_PREPARED 0x00000002u

static uint32_t fourcc(const char *s) {
  char c[4] = {' ', ' ', ' ', ' '};
  for (int i = 0; i < 4 && s[i]; i++) c[i] = s[i];
  return (uint32_t)(uint8_t)c[0] | (uint32_t)(uint8_t)c[1] << 8 | (uint32_t)(uint8_t)c[2] << 16 |
         (uint32_t)(uint8_t)c[3] << 24;
}

/* ---------------- mmio：ファイル入出力 ---------------- */

void *mmioOpen(const char *name, void *info, uint32_t flags) {
  (void)info;
  const char *mode = (flags & MMIO_CREATE) ? "w+b" : (flags & (MMIO_WRITE | MMIO_READWRITE)) ? "r+b" : "rb";
  return fopen(name, mode);
}

uint32_t mmioClose(void *h, uint32_t flags) {
  (void)flags;
  return fclose((FILE *)h) == 0 ? 0 : MMIOERR_CANNOTWRITE;
}

uint32_t mmioStringToFOURCC(const char *sz, uint32_t flags) {
  (void)flags;
  return fourcc(sz);
}

int32_t mmioRead(void *h, void *buf, int32_t n) {
  size_t got = fread(buf, 1, (size_t)n, (FILE *)h);
  return ferror((FILE *)h) ? -1 : (int32_t)got;
}

int32_t mmioWrite(void *h, const void *buf, int32_t n) {
  size_t put = fwrite(buf, 1, (size_t)n, (FILE *)h);
  return put == (size_t)n ? (int32_t)put : -1;
}

int32_t mmioSeek(void *h, uint32_t offset, int32_t origin) {
  if (fseek((FILE *)h, (long)(int32_t)offset, origin) != 0) return -1;
  return (int32_t)ftell((FILE *)h);
}

uint32_t mmioFlush(void *h, uint32_t flags) {
  (void)flags;
  return fflush((FILE *)h) == 0 ? 0 : MMIOERR_CANNOTWRITE;
}

/* 現在位置から次のチャンクを探し，見つかればそのデータの先頭（RIFF と LIST は形式名の後）で止まる。
 * 呼び出し側は MMIO_FINDRIFF のとき親を 32 ビットの 0 で渡すので，親は MMIO_FINDCHUNK のときだけ読む。 */
uint32_t mmioDescend(void *h, MMCKINFO *ck, const MMCKINFO *parent, uint32_t flags) {
  FILE *f = (FILE *)h;
  uint32_t id = ck->ckid, type = ck->fccType;
  long end = (flags & MMIO_FINDCHUNK) && parent ? (long)parent->dwDataOffset + parent->ckSize : -1;
  for (;;) {
    long pos = ftell(f);
    uint32_t hdr[2];
    if (end >= 0 && pos + 8 > end) return MMIOERR_CHUNKNOTFOUND;
    if (fread(hdr, 4, 2, f) != 2) return MMIOERR_CHUNKNOTFOUND;
    ck->ckid = hdr[0];
    ck->ckSize = hdr[1];
    ck->dwDataOffset = (uint32_t)(pos + 8);
    ck->dwFlags = 0;
    int list = hdr[0] == fourcc("RIFF") || hdr[0] == fourcc("LIST");
    if (list && fread(&ck->fccType, 4, 1, f) != 1) return MMIOERR_CHUNKNOTFOUND;
    if ((flags & MMIO_FINDRIFF) ? hdr[0] == fourcc("RIFF") && ck->fccType == type
        : (flags & MMIO_FINDCHUNK) ? hdr[0] == id : 1)
      return 0;
    if (fseek(f, pos + 8 + hdr[1] + (hdr[1] & 1), SEEK_SET) != 0) return MMIOERR_CHUNKNOTFOUND;
  }
}

/* チャンクのヘッダを書き，データの先頭で止まる。 */
uint32_t mmioCreateChunk(void *h, MMCKINFO *ck, uint32_t flags) {
  FILE *f = (FILE *)h;
  long pos = ftell(f);
  if (flags & MMIO_CREATERIFF) ck->ckid = fourcc("RIFF");
  uint32_t hdr[3] = {ck->ckid, ck->ckSize, ck->fccType};
  size_t n = (flags & MMIO_CREATERIFF) ? 3 : 2;
  if (pos < 0 || fwrite(hdr, 4, n, f) != n) return MMIOERR_CANNOTWRITE;
  ck->dwDataOffset = (uint32_t)(pos + 8);
  ck->dwFlags = MMIO_DIRTY;
  return 0;
}

/* 作ったチャンクは実際の大きさをヘッダに書き直し，奇数なら 1 バイト詰める。その後チャンクの後ろへ進む。 */
uint32_t mmioAscend(void *h, MMCKINFO *ck, uint32_t flags) {
  (void)flags;
  FILE *f = (FILE *)h;
  if (ck->dwFlags & MMIO_DIRTY) {
    long cur = ftell(f);
    uint32_t size = (uint32_t)(cur - ck->dwDataOffset);
    if (size != ck->ckSize) {
      if (fseek(f, (long)ck->dwDataOffset - 4, SEEK_SET) != 0 || fwrite(&size, 4, 1, f) != 1 ||
          fseek(f, cur, SEEK_SET) != 0)
        return MMIOERR_CANNOTWRITE;
      ck->ckSize = size;
    }
    if ((size & 1) && fputc(0, f) == EOF) return MMIOERR_CANNOTWRITE;
    ck->dwFlags &= ~MMIO_DIRTY;
  }
  return fseek(f, (long)ck->dwDataOffset + ck->ckSize + (ck->ckSize & 1), SEEK_SET) == 0 ? 0
                                                                                         : MMIOERR_CANNOTSEEK;
}

/* ---------------- waveOut：サウンドデバイスの代わり ----------------
 * waveOutWrite() に渡されたバッファを別のスレッドで実時間どおりに「再生」する。10 ms ごとにその間の
 * バイトをバッファから読み（WINMM_WAVEOUT があればそのファイルに追記し），終わるとヘッダに WHDR_DONE を
 * 立てる。本物のデバイスと同じく，再生が終わるまでバッファとヘッダを使い続ける。 */

typedef struct {
  uint32_t bytesPerSec;
  WAVEHDR *wh;
  const char *data;
  uint32_t length;
  pthread_t thread;
  int started, closed;
  volatile int stop;
} Device;

static void *play(void *arg) {
  Device *d = (Device *)arg;
  const char *name = getenv("WINMM_WAVEOUT");
  FILE *f = name && *name ? fopen(name, "ab") : NULL;
  uint32_t step = d->bytesPerSec / 100 ? d->bytesPerSec / 100 : 1;
  for (uint32_t done = 0; !d->stop && done < d->length; done += step) {
    uint32_t n = d->length - done < step ? d->length - done : step;
    if (f) fwrite(d->data + done, 1, n, f);
    nanosleep(&(struct timespec){0, 10000000}, NULL);
  }
  if (f) fclose(f);
  d->wh->dwFlags |= WHDR_DONE;
  return NULL;
}

uint32_t waveOutOpen(void **phwo, uint32_t device, const void *fmt, uint32_t callback, uint32_t instance,
                     uint32_t flags) {
  (void)device, (void)callback, (void)instance, (void)flags;
  Device *d = calloc(1, sizeof(Device));
  memcpy(&d->bytesPerSec, (const char *)fmt + 8, 4); /* WAVEFORMATEX の nAvgBytesPerSec */
  *phwo = d;
  return 0;
}

uint32_t waveOutPrepareHeader(void *hwo, WAVEHDR *wh, uint32_t size) {
  (void)hwo, (void)size;
  wh->dwFlags |= WHDR_PREPARED;
  return 0;
}

uint32_t waveOutWrite(void *hwo, WAVEHDR *wh, uint32_t size) {
  (void)size;
  Device *d = (Device *)hwo;
  d->wh = wh;
  d->data = (const char *)wh->lpData;
  d->length = wh->dwBufferLength;
  d->started = pthread_create(&d->thread, NULL, play, d) == 0;
  return d->started ? 0 : MMSYSERR_NOMEM;
}

/* 再生中のヘッダは外せない */
uint32_t waveOutUnprepareHeader(void *hwo, WAVEHDR *wh, uint32_t size) {
  (void)size;
  Device *d = (Device *)hwo;
  if (d && d->started && d->wh == wh && !(wh->dwFlags & WHDR_DONE)) return WAVERR_STILLPLAYING;
  wh->dwFlags &= ~WHDR_PREPARED;
  return 0;
}

/* 再生を止め，ヘッダに WHDR_DONE を立てる */
uint32_t waveOutReset(void *hwo) {
  Device *d = (Device *)hwo;
  d->stop = 1;
  if (d->started) pthread_join(d->thread, NULL);
  d->started = 0;
  return 0;
}

/* 閉じたハンドルは解放せずに無効として残す（もう一度閉じられても壊れない） */
uint32_t waveOutClose(void *hwo) {
  Device *d = (Device *)hwo;
  if (!d || d->closed) return MMSYSERR_INVALHANDLE;
  if (d->started && !(d->wh->dwFlags & WHDR_DONE)) return WAVERR_STILLPLAYING;
  if (d->started) pthread_join(d->thread, NULL);
  d->closed = 1;
  return 0;
}
