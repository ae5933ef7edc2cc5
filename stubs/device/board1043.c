/*
 * Stand-in for Board1043.dll, the native driver of the DTA-134 board (Board1043 in Solvelix.BoardsAndChips.Board1043):
 * edge.c with its entry points named B1043...; built with device.c into libBoard1043.so.
 */
#define FN(name) B1043##name
#define BOARD_1043 1

#include "device.h"

const int board_number = 1043;

#include "edge.c"
