/// <summary>
/// Enums naming the bloom presets and four intermediate bloom buffers, from PreBloom through
/// FinalResult.
/// </summary>
public enum BLOOM_MODE
{
	DEFAULT,
	SOFT,
	DESATURATED,
	SATURATED,
	BLURRY,
	SUBTLE
}

public enum BloomIntermediateBuffer
{
	PreBloom,
	BlurredHorizontally,
	BlurredBothWays,
	FinalResult
};
