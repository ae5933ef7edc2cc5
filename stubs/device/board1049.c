/*
 * Stand-in for Board1049.dll, the native driver of the DTU-234 board (Board1049 in Solvelix.BoardsAndChips.Board1049):
 * edge.c with its entry points named B1049...; built with device.c into libBoard1049.so.
 */
#define FN(name) B1049##name
#define BOARD_1049 1

#include "device.h"

const int board_number = 1049;

#include "edge.c"
