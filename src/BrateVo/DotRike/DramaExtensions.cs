/*
 * Converts a drama libretto into a general drama holding a title and a list of procedures, all
 * sharing the given width and height. One instruction generator is built per conversion. Its
 * initialization instruction becomes the first, unnamed procedure. Each section then becomes one
 * procedure, named by its identifier.
 */
using System.Collections.Generic;
using System.Linq;
using BrateVo.Drama;

namespace BrateVo.DotRike
{
    public static class DramaExtensions
    {
        const int DefaultDuration = 300;

        public static BrateVo.Drama.Drama ToGeneralDrama(this DramaLibretto libretto, string title, int width, int height, GameSettingMasterDrama setting) => new BrateVo.Drama.Drama
            {
                Title = title,
                Procedures = ToGeneralDramaLibrettos(libretto.Sections, width, height, setting),
            };

        static IEnumerable<Procedure> ToGeneralDramaLibrettos(IEnumerable<DramaSection> dramaSections, int width, int height, GameSettingMasterDrama setting)
        {
            // A single generator serves the initialization procedure and every section of this
            // conversion.
            var generator = new InstructionGeneratorImpl(width, height, setting);

            var initializationProcedure = new Procedure
            {
                Width = width,
                Height = height,
                Instruction = generator.InitializationInstruction,
            };

            // ToArray runs Generate eagerly, once for each section and in section order, so the
            // initialization procedure always comes first.
            return new[] { initializationProcedure }.Concat(dramaSections.Select((x, i) => new Procedure
            {
                Name = x.Identifier,
                Width = width,
                Height = height,
                Instruction = generator.Generate(x),
            })).ToArray();
        }
    }
}
