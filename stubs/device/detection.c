/*
 * Stand-in for GarleRioDetection.dll, the USB detection library DtuDetect (VelnoTraServer) calls: the
 * count of boards present, and each one's serial number and type. It reads the device list
 * (device.c) on every call, so a board taken off the list is gone at the next detection.
 * The type is the board number (1043, 1049, 1077, 1187), the [Description] of its DemodType.
 * Built with device.c into libGarleRioDetection.so.
 */
#include "device.h"

const int board_number = 0;

EXPORT int32_t GARLERIO_DEVICE_GetDtuDeviceCount(void)
{
	listed_device d[MAX_DEVICES];

	return list_devices(d, MAX_DEVICES);
}

EXPORT int64_t GARLERIO_DEVICE_GetDeviceSerial(int32_t index)
{
	listed_device d[MAX_DEVICES];
	int n = list_devices(d, MAX_DEVICES);

	return index >= 0 && index < n ? d[index].serial : 0;
}

EXPORT int32_t GARLERIO_DEVICE_GetDeviceType(int32_t index)
{
	listed_device d[MAX_DEVICES];
	int n = list_devices(d, MAX_DEVICES);

	return index >= 0 && index < n ? d[index].board : 0;
}
