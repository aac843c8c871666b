/* Stand-in for G729encoder.exe, called by TranscodingProvider as
 * G729encoder.exe in.sw out.g729
 * in.sw: 16-bit signed little-endian 8 kHz mono raw; out.g729: 10 bytes a frame
 * of 80 samples (a last partial frame is dropped). Uses libbcg729. */
#include <stdio.h>
#include <stdint.h>
#include <bcg729/encoder.h>

int main(int argc, char *argv[])
{
	FILE *in, *out;
	int16_t samples[80];
	uint8_t frame[10];
	uint8_t length;
	bcg729EncoderChannelContextStruct *encoder;

	if (argc != 3) {
		fprintf(stderr, "usage: G729encoder in.sw out.g729\n");
		return 1;
	}
	in = fopen(argv[1], "rb");
	if (in == NULL) {
		perror(argv[1]);
		return 1;
	}
	out = fopen(argv[2], "wb");
	if (out == NULL) {
		perror(argv[2]);
		return 1;
	}
	encoder = initBcg729EncoderChannel(0);
	while (fread(samples, sizeof(int16_t), 80, in) == 80) {
		bcg729Encoder(encoder, samples, frame, &length);
		fwrite(frame, 1, length, out);
	}
	closeBcg729EncoderChannel(encoder);
	fclose(in);
	fclose(out);
	return 0;
}
