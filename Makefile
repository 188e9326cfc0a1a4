MCS = mcs

all: bin/Subassembly.dll bin/Host.exe bin/ProxyDllTemplate.tpl

bin/Subassembly.dll: src/*.cs
	mkdir -p bin
	$(MCS) -target:library -r:System.Windows.Forms.dll -out:$@ src/*.cs

bin/Host.exe: stubs/Host.cs
	mkdir -p bin
	$(MCS) -out:$@ stubs/Host.cs

bin/ProxyDllTemplate.tpl: stubs/ProxyDllTemplate.tpl
	mkdir -p bin
	cp $< $@

test: all
	bash tests/run

.PHONY: all test
