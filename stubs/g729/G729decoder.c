/* Stand-in for G729decoder.exe, called by TranscodingProvider as
 * G729decoder.exe in.g729 out.sw
 * in.g729: 10 bytes a frame; out.sw: 80 samples a frame, 16-bit signed
 * little-endian 8 kHz mono raw. Uses libbcg729. */
#include <stdio.h>
#include <stdint.h>
#include <bcg729/decoder.h>

int main(int argc, char *argv[])
{
	FILE *in, *out;
	uint8_t frame[10];
	int16_t samples[80];
	bcg729DecoderChannelContextStruct *decoder;

	if (argc != 3) {
		fprintf(stderr, "usage: G729decoder in.g729 out.sw\n");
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
	decoder = initBcg729DecoderChannel();
	while (fread(frame, 1, 10, in) == 10) {
		bcg729Decoder(decoder, frame, 10, 0, 0, 0, samples);
		fwrite(samples, sizeof(int16_t), 80, out);
	}
	closeBcg729DecoderChannel(decoder);
	fclose(in);
	fclose(out);
	return 0;
}
