// Stand-in for the Affdex SDK's Face and Measurements: one face's scores, made from the SDK's FaceData.
using System.Collections.Generic;
using System.Linq;

namespace Affdex
{
    // Head measurements; nothing in the game reads them.
    public struct Measurements { }

    public class Face
    {
        public Dictionary<Emotions, float> Emotions { get; }
        public Dictionary<Expressions, float> Expressions { get; }
        public FeaturePoint[] FeaturePoints { get; }

        public Face(FaceData data)
        {
            Emotions = (data.emotions ?? new EmotionPoint[0]).ToDictionary(p => p.emotion, p => p.value);
            Expressions = (data.expressions ?? new ExpressionPoint[0]).ToDictionary(p => p.expression, p => p.value);
            FeaturePoints = data.featurePoints ?? new FeaturePoint[0];
        }

        // The face's emotions and expressions, one "Name: value" a line.
        public override string ToString()
        {
            return string.Join("\n", Emotions.Select(e => e.Key + ": " + e.Value.ToString("F2"))
                .Concat(Expressions.Select(e => e.Key + ": " + e.Value.ToString("F2"))));
        }
    }
}
